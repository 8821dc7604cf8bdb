using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// On the player, child 0 of the scene's root that holds PreprationScene: places the player and
/// the AR camera, opens the teleport panel, and runs the guided tour over the scene's
/// VirtualTourPoints.
/// </summary>
public class PlayerMenuController : MonoBehaviour {
	/// <summary>True while the AR view runs.</summary>
	public bool AR;
	/// <summary>Shows while no AR target is in view.</summary>
	public GameObject ARHelp;
	public GameObject TelePanel;
	public GameObject ARCamera;

	public void TelePanelControl(){
		TelePanel.SetActive(!TelePanel.activeSelf);
	}

	/// <summary>Where SceneBTN asked the scene to start.</summary>
	public void SetVrPos(){
		transform.position = UI_Controller.pos;
		transform.eulerAngles = UI_Controller.rot;
	}

	public void SetARPos(){
		ARCamera.transform.position = UI_Controller.pos;
		ARCamera.transform.eulerAngles = UI_Controller.rot;
	}

	/// <summary>Starts AR from where the player stands now.</summary>
	public void StartAR(){
		AR = true;
		ARCamera.SetActive(true);
		ARCamera.transform.position = transform.position;
		ARHelp.SetActive(true);
	}

	public void StartVirtualTour(){
		StartCoroutine(VirtualTour());
	}

	IEnumerator VirtualTour(){
		PreprationScene scene = transform.parent.GetComponent<PreprationScene>();
		AudioSource voice = GetComponent<AudioSource>();
		do {
			for (int i = 0; i < scene.virtualTourObj.Length; i++) {
				VirtualTourPoint point = scene.virtualTourObj[i].GetComponent<VirtualTourPoint>();
				if (i > 0 && scene.virtualTourObj[i - 1].GetComponent<VirtualTourPoint>().Jump2Next) {
					transform.position = point.transform.position;
				}
				while (Vector3.Distance(transform.position, point.transform.position) > 0) {
					transform.position = Vector3.MoveTowards(transform.position, point.transform.position, point.Speed * Time.deltaTime);
					yield return null;
				}
				if (point.FadeIn) {
					yield return StartCoroutine(Fade(scene.FadePanel.GetComponent<Image>(), -.01f));
				}
				voice.clip = point.Sound;
				voice.volume = SceneGlobalVar.SceneVoiceVolum;
				voice.Play();
				while (voice.isPlaying) {
					yield return null;
				}
				if (point.FadeOut) {
					yield return StartCoroutine(Fade(scene.FadePanel.GetComponent<Image>(), .01f));
				}
			}
		} while (SceneGlobalVar.LoopTour);
	}

	/// <summary>
	/// Alpha moves by step every 0.01 s, as PreprationScene's fade does: a negative step fades the
	/// scene in from black, a positive one out to black.
	/// </summary>
	IEnumerator Fade(Image panel, float step){
		float alpha = step < 0 ? 1 : 0;
		while (alpha >= 0 && alpha <= 1) {
			panel.color = new Color(0, 0, 0, alpha);
			yield return new WaitForSeconds(.01f);
			alpha += step;
		}
		panel.color = new Color(0, 0, 0, step < 0 ? 0 : 1);
	}
}
