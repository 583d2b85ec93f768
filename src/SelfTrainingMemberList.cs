/*
 * Fills a UIScrollList by instantiating the assigned prefabs at the origin and appending each one,
 * so rows appear in the order the Add calls are made. Callers mix the three label methods with
 * AddPlayer to put heading rows between footballer rows, and call ResetAll before rebuilding.
 */
using UnityEngine;

public class SelfTrainingMemberList : MonoBehaviour
{
    public UIScrollList list;
    public GameObject listItem;
    public GameObject startingLineupsLabel;
    public GameObject subLabel;
    public GameObject reserveLabel;

    public void AddPlayer( int _index, long _id, OwnedFootballerData _data )
    {
        GameObject item = Instantiate( listItem, Vector3.zero, Quaternion.identity ) as GameObject;

        MemberListItem listItemScript = item.GetComponent<MemberListItem>();
        if( listItemScript != null )
        {
            // The scene is looked up for each row and handed to the item. If the prefab has no
            // MemberListItem, the row is still added but left unconfigured.
            SelfTrainingScene parentScript = FindObjectOfType( typeof( SelfTrainingScene ) ) as SelfTrainingScene;
            listItemScript.SetParam( _index, _id, _data, parentScript );
        }

        list.AddItem( item );
    }

    public void AddStartingLineupsLabel()
    {
        GameObject label = Instantiate( startingLineupsLabel, Vector3.zero, Quaternion.identity ) as GameObject;
        list.AddItem( label );
    }

    public void AddSubLabel()
    {
        GameObject label = Instantiate( subLabel, Vector3.zero, Quaternion.identity ) as GameObject;
        list.AddItem( label );
    }

    public void AddReservesLabel()
    {
        GameObject label = Instantiate( reserveLabel, Vector3.zero, Quaternion.identity ) as GameObject;
        list.AddItem( label );
    }

    public void ResetAll()
    {
        list.ClearList( true );
    }
}
