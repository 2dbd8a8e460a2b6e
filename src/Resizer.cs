/*
 * Sizes UI elements to the canvas. Setup lays out the header and footer for portrait, reserving
 * extra header height for the inset above the screen's safe area. ResizePanels scales each listed
 * panel and all of its descendants by a single factor derived from a 900 by 1600 reference. UIMenu
 * and UserInterface only group inspector-assigned objects for this script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UIMenu{ 

	[SerializeField]
	public GameObject root, menu_1, menu_2, menu_3;

}

[System.Serializable]
public class UserInterface{ 

	public UIMenu menu;

	public GameObject header, footer;

}

public class Resizer : MonoBehaviour { 

	public GameObject canvas;
	public List<GameObject> panels;

	public GameObject backgroundPanel;

	public UserInterface myUI;

	public void Setup() { 
		ResizeCanvas();

	}
	public Vector2 GetCanvasSize() { 

		return canvas.transform.GetComponent<RectTransform>().sizeDelta;

	}

	public void ResizePanels() { 

		Vector2 canvasSize = canvas.transform.GetComponent<RectTransform>().sizeDelta;

		foreach(GameObject panel in panels) { 

			Vector2 panelSizeDelta = panel.transform.GetComponent<RectTransform>().sizeDelta;

			// The larger of the two ratios is used. A 1080 x 2340 canvas gives 1.2 and 1.4625, so
			// every size is multiplied by 1.4625.
			float xRatio = canvasSize.x / 900f;
			float yRatio = canvasSize.y / 1600f;
			
			float ratio = Mathf.Max(xRatio, yRatio);

			print("Constraint ratio: " + ratio + " " + xRatio + " " + yRatio);
			print("Resizing panel: " + panel.name + " " + panelSizeDelta.x * xRatio + " " +  panelSizeDelta.y * yRatio);
			StartCoroutine(ResizeSubPanel(panel, ratio));

		}
	}

	public void ResizeForPortrait() { 

		RectTransform t = canvas.transform.GetComponent<RectTransform>();
		print("[GameManager] Canvas Size: " + t.sizeDelta.x + " x " + t.sizeDelta.y);
		print("[GameManager] Screen Size: " + Screen.width + " x " + Screen.height);

		// The header takes 4% and the footer 6% of the canvas height.
		Vector2 headerSizeDelta = new Vector2(t.sizeDelta.x, 0.04f * t.sizeDelta.y);
		Vector2 footerSizeDelta = new Vector2(t.sizeDelta.x, 0.06f * t.sizeDelta.y);

		float spacingY = 0f;
		float footerSpacingY = 0f;
		// Take a canvas 1600 tall on a 2000-pixel screen whose safe area ends at 1900. The
		// 100-pixel inset is 80 canvas units, so the 64-unit header grows to 144 and is anchored
		// at -112.
		Rect mysafeArea = Screen.safeArea;
		// The inset above the safe area (the notch), in canvas units, is added to the header's
		// height and pushes the header down.
		spacingY = (Screen.height - mysafeArea.yMax) * t.sizeDelta.y / Screen.height;

		Debug.Log("safeArea: " + mysafeArea.size + " " + mysafeArea.position);

		SetSizeAndPos(myUI.header, new Vector2(headerSizeDelta.x, headerSizeDelta.y + spacingY), new Vector3(0, -headerSizeDelta.y/2 - spacingY, 0));
		SetSizeAndPos(myUI.footer, footerSizeDelta, new Vector3(0, footerSizeDelta.y/2 + footerSpacingY, 0));

	}

	public void ResizeCanvas() { 

			ResizeForPortrait();

	}

	private void SetSizeDelta(GameObject myObj, Vector2 size) { 
		myObj.GetComponent<RectTransform>().sizeDelta = size;
	}

	private void SetAnchoredPos(GameObject myObj, Vector3 pos) { 
		myObj.GetComponent<RectTransform>().anchoredPosition = pos;
	}

	private void SetSizeAndPos(GameObject myObj, Vector2 size, Vector3 pos) { 
		SetSizeDelta(myObj, size);
		SetAnchoredPos(myObj, pos);
	}
	/// <summary>
	/// Fills the area while keeping the aspect ratio. If the area is relatively wider than the
	/// ratio, width is matched and height overflows; otherwise height is matched. For example, a
	/// ratio of 0.5625 with a 1080 x 1600 area gives 1080 x 1920.
	/// </summary>
	private void SetBackgroundSize(Vector2 size) { 


		float ratio = backgroundPanel.GetComponent<AspectRatioFitter>().aspectRatio;

		if ((size.x / size.y) > ratio) { 

			backgroundPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(size.x, size.x * 1 / ratio);
		} else { 

			backgroundPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(size.y * ratio, size.y);

		}

	}

	/// <summary>
	/// Multiplies each node's own sizeDelta by the same ratio, so scaling does not compound down
	/// the tree. StartCoroutine runs a coroutine up to its first yield, and a node with children
	/// never yields. The whole tree is therefore resized before ResizePanels returns.
	/// </summary>
	private IEnumerator ResizeSubPanel(GameObject panel, float ratio) { 

		Vector2 panelSizeDelta = panel.transform.GetComponent<RectTransform>().sizeDelta;

		print("Resizing Subpanel: " + panel.name + " " + panelSizeDelta.x + " " + ratio + " " + panelSizeDelta.x * ratio + " " + panelSizeDelta.y * ratio);
		panel.transform.GetComponent<RectTransform>().sizeDelta = panelSizeDelta * ratio;

		int children = panel.transform.childCount; 

		if (children > 0) { 

			for (int i = 0; i < children; i++) { 

				StartCoroutine(ResizeSubPanel(panel.transform.GetChild(i).gameObject, ratio));

			} 

		} else { 
			yield return null;
		}



	}






}
