/*
 * Home screen. It listens for SWITCH_ON and SWITCH_OFF, raised by the switch gesture and by the
 * composer's save-and-play action, to start or pause Music. Any button click on it becomes
 * navigation.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelHome : Panel {

	protected override void Start () {
		base.Start ();

		EventManager.StartListening("SWITCH_ON", delegate(object[] obj) {
			// Starts playback when Music is not playing, or when it is playing but has reached its
			// end; otherwise it does nothing.
			if(Singleton<Music>.Instance.currentStatus!=Music.MusicStatus.PLAYING){
				Singleton<Music>.Instance.Play();
				Debug.Log("1");
			}else if(Singleton<Music>.Instance.isEnd){
			
				Singleton<Music>.Instance.Play();
				Debug.Log("2");
			} else {
				Debug.Log("Is playing");
				return ;
			}

		});

		EventManager.StartListening("SWITCH_OFF", delegate(object[] obj) {
			Singleton<Music>.Instance.Pause();
		});
	}

	public override void Init() {
		base.Init ();
	}





	public override void OnPanelButtonClick (PanelButton button) {
		base.OnPanelButtonClick (button);

		// Every click stops music, navigates to the button's actionID and disables the current
		// music box; the same Stop and GoTo are called again in the switch for the five GoTo
		// actions.
		Singleton<Music>.Instance.Stop ();
		Singleton<PanelManager>.Instance.GoTo (button.actionID);
		Singleton<MusicBoxManager>.Instance.GetCurrentMusicBox().SetEnable(false);
		switch (button.actionID) {
		case ActionID.GoToComposer:
			Singleton<Music>.Instance.Stop ();
			Singleton<PanelManager>.Instance.GoTo (button.actionID);
			break;
		case ActionID.GoToPlaylist:
			Singleton<Music>.Instance.Stop ();
			Singleton<PanelManager>.Instance.GoTo (button.actionID);
			break;
		case ActionID.GoToMusicBox:
			Singleton<Music>.Instance.Stop ();
			Singleton<PanelManager>.Instance.GoTo (button.actionID);
			break;
		case ActionID.GoToLibrary:
			Singleton<Music>.Instance.Stop ();
			Singleton<PanelManager>.Instance.GoTo (button.actionID);
			break;
		case ActionID.GoToShop:
			Singleton<Music>.Instance.Stop ();
			Singleton<PanelManager>.Instance.GoTo (button.actionID);
			break;
		}
	}
}
