using UnityEngine;

/// <summary>
/// A garage upgrade button: the part's image, its next price, its level and a background that
/// lights up when an upgrade can be bought.
/// </summary>
public class UpLevelSpriteCtrl : MonoBehaviour {
	public tk2dSprite image;
	public EasyFontTextMesh moneyText;
	public tk2dSprite levelImage;
	public tk2dSprite bg;

	public void SetImage(tk2dSpriteCollectionData collection, string name, float size) {
		image.SetSprite(collection, name);
		image.scale = new Vector3(size, size, size);
	}

	public void SetMoneyText(string text) {
		moneyText.Text = text;
	}

	public void SetLevel(int level) {
		levelImage.SetSprite("level" + level);
	}

	public void SetBgNomral() {
		bg.SetSprite("bg");
	}

	public void SetBgLight() {
		bg.SetSprite("bglight");
	}

	public virtual void Fresh() {
	}
}
