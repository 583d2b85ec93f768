// Stand-in for EZ GUI's UIButton (the UI library cannot be had here): a button with a text that, when
// pressed, calls the method named methodToInvoke on scriptWithMethodToInvoke. The host's tap presses it.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public string Text = "";
	public bool controlIsEnabled = true;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	/// <summary>The player's tap; a disabled button does nothing and answers false.</summary>
	public virtual bool Press()
	{
		if (!controlIsEnabled) return false;
		if (scriptWithMethodToInvoke) scriptWithMethodToInvoke.CallByName(methodToInvoke);
		return true;
	}
}
