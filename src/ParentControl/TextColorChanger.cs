/*
 * Press feedback for a button label: while pressed, the child label takes HoverColor with no
 * effect; on release it returns to white with a shadow.
 */
using UnityEngine;

namespace ParentControl {
	public class TextColorChanger : MonoBehaviour {

		[SerializeField]
		Color32 HoverColor;

		UILabel text;

		void Start ()
		{
			text = GetComponentInChildren<UILabel> ();
		}

		void OnPress (bool isPressed)
		{
			text.color = isPressed ? HoverColor : new Color32 (255, 255, 255, 255);
			text.effectStyle = isPressed ? UILabel.Effect.None : UILabel.Effect.Shadow;
		}
	}
}
