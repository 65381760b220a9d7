using UnityEngine;

/// <summary>
/// One tier on a ModuleBroad: its image and outline, its texts, and the lock icon (suo).
/// </summary>
public class ModuleItem : UpLevelSpriteCtrl {
	public tk2dSprite outline;
	public EasyFontTextMesh infoText;
	public EasyFontTextMesh titleText;
	public EasyFontTextMesh lockMoneyText;
	public Transform uptran;
	public GameObject suo;

	public void SetNoActive(bool locked) {
		outline.SetSprite("outline");
		outline.color = Color.white;
		image.color = locked ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
	}

	/// <summary>
	/// Marks the tier that is fitted.
	/// </summary>
	public void SetActive(bool active) {
		outline.SetSprite(active ? "outlineactive" : "outline");
	}

	public void SetLock() {
		SetNoActive(true);
		titleText.Text = string.Empty;
		suo.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	/// <summary>
	/// Glows the outline of a tier that can be bought.
	/// </summary>
	public void SetOutLineLightColor() {
		outline.color = new Color(1f, 0.9f, 0.2f);
	}
}
