/*
 * On touch end, raises a static event carrying its assigned Dialog object's name; with no
 * subscribers nothing happens.
 */
using UnityEngine;

public class DialogBtn : GUI3D_Button
{
    public GameObject Dialog;
    public static event System.Action<string> onClickStringCallDialogBtn;
	
    public override void TouchEndAction(FingerTouch fingerTouch)
    {
        ClickButton();
    }

    private void ClickButton()
    {
		if(DialogBtn.onClickStringCallDialogBtn != null)
		{
			DialogBtn.onClickStringCallDialogBtn(Dialog.name);
		}
    }
}
