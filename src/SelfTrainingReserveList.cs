/*
 * Builds the reserve scroll list in call order. AddPlayer appends configured footballer rows, the
 * label methods append a heading or an empty-state row, and ResetAll clears every row before a
 * rebuild.
 */
using UnityEngine;

public class SelfTrainingReserveList : MonoBehaviour
{
    public UIScrollList list;
    public GameObject listItem;
    public GameObject reserveLabel;
    public GameObject noFootballerLabel;


    public void AddPlayer( int _index, long _id, OwnedFootballerData _data )
    {
        GameObject item = Instantiate( listItem, Vector3.zero, Quaternion.identity ) as GameObject;

        MemberListItem listItemScript = item.GetComponent<MemberListItem>();
        if( listItemScript != null )
        {
            SelfTrainingScene parentScript = FindObjectOfType( typeof( SelfTrainingScene ) ) as SelfTrainingScene;
            listItemScript.SetParam( _index, _id, _data, parentScript );
        }

        list.AddItem( item );
    }

    public void AddReservesLabel( SelfTrainingScene selfTrainingScene )
    {
        GameObject label = Instantiate( reserveLabel, Vector3.zero, Quaternion.identity ) as GameObject;
        SelfTrainingReserveMemberControl reserveControl = label.GetComponent<SelfTrainingReserveMemberControl>();
        // The caller passes the scene for the heading row, unlike player rows, which find the
        // scene by search. The prefab must carry SelfTrainingReserveMemberControl, because the
        // component is used directly.
        reserveControl.SetTrainingScene( selfTrainingScene );
        list.AddItem( label );
    }

    public void AddNoFootballerLabel()
    {
        GameObject label = Instantiate( noFootballerLabel, Vector3.zero, Quaternion.identity ) as GameObject;
        list.AddItem( label );
    }

    public void ResetAll()
    {
        list.ClearList( true );
    }
}
