/*
 * Digit key for the parent check. When the enabled button is clicked, it appends its configured
 * number to the answer label of the linked ParentControlView.
 */
using UnityEngine;
using Utils;

namespace ParentControl {
	public class NumberButtonBehavior : MonoBehaviour {

		[SerializeField]
		ParentControlView ageHolder;

		[SerializeField]
		int number = 1;

		void OnEnable ()
		{
			// This assignment replaces, rather than adds to, any other click handler on this
			// object.
			UIEventListener.Get (gameObject).onClick = OnNumberButtonClick;
		}

		void OnDisable ()
		{
			UIEventListener.Get (gameObject).onClick = null;
		}

		public void OnNumberButtonClick (GameObject go)
		{
			if (ageHolder != null) {
				ageHolder.AddTextToResultLabel (number);
			}
		}
	}
}
