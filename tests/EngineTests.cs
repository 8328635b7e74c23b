/*
 * Checks that a game behaviour gets its lifecycle calls and coroutine time from the engine loop. A
 * toast shown through ToastController appears after one step, and it is removed, with its queue
 * emptied, once its display time has passed.
 */
using UnityEngine;
using Xunit;

public class EngineTests
{
	[Fact]
	public void GameBehaviourGetsAwakeStartUpdateAndCoroutine()
	{
		Host.Fresh();
		Application.platform = RuntimePlatform.IPhonePlayer;
		GameObject toast = Host.Prefab(null, "toast");
		Host.Child(toast, "text", typeof(TextMesh));
		var toasts = Host.Add<ToastController>("ToastController");
		toasts.toastObject = toast;
		toasts.displayToastTran = new GameObject("slot").transform;

		ToastController.ShowToast("Your cat is hungry");
		Engine.Step();
		Assert.Equal("Your cat is hungry", toasts.toastTextSlot.GetComponent<TextMesh>().text);
		Assert.NotNull(toasts.toastObjSlot);

		Engine.RunSeconds(toasts.displayTime + 0.1f);
		Assert.True(toasts.toastObjSlot == null);
		Assert.Empty(toasts.displayWords);
	}
}
