// Stand-in for 2D Toolkit's sprites, buttons and animator: no renderer here; they keep what they are
// asked to show, and the host raises a button's events as a touch would. Not 2D Toolkit's code.
using UnityEngine;

public class tk2dSpriteCollectionData : Object { }

public class tk2dSprite : MonoBehaviour {
	// The name of the sprite shown.
	public string spriteName;
	public tk2dSpriteCollectionData Collection;
	public Vector3 scale = Vector3.one;
	public Color color = Color.white;

	public void SetSprite(string name) { spriteName = name; }

	public void SetSprite(tk2dSpriteCollectionData collection, string name) {
		Collection = collection;
		spriteName = name;
	}
}

public class tk2dTiledSprite : tk2dSprite {
	public Vector2 dimensions;
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonPressedEvent, ButtonDownEvent, ButtonUpEvent;

	// A finger goes down on the button.
	public void Down() { if (ButtonDownEvent != null) ButtonDownEvent(this); }

	// The finger lifts over the button: up, then pressed.
	public void Up() {
		if (ButtonUpEvent != null) ButtonUpEvent(this);
		if (ButtonPressedEvent != null) ButtonPressedEvent(this);
	}
}

public class tk2dSpriteAnimator : MonoBehaviour {
	string clip;
	// A clip plays until the host stops it.
	public void Play(string name) { clip = name; }
	public void Stop() { clip = null; }
	public bool IsPlaying(string name) { return clip == name; }
}
