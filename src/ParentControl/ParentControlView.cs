/*
 * Addition puzzle that gates an action behind a parent check. Init generates two random numbers
 * and their sum, disables Done, stretches the overlay to the main camera, and starts a coroutine.
 * On every fixed update, that coroutine parses the digits typed so far and enables Done only when
 * they equal the sum. Pressing Done runs the static OnExampleResolvedCallBack and destroys the
 * controller. The close button destroys the view without running the callback.
 */
using System;
using System.Collections;
using Controller.BaseControllers;
using UnityEngine;

namespace ParentControl
{
	public class ParentControlView : BaseController
	{
		/// <summary>
		/// The callback is static, so it is shared by every instance. Dispose clears it, and after
		/// that Done does nothing until the callback is assigned again.
		/// </summary>
		public static Action OnExampleResolvedCallBack = () => {
		};

		[SerializeField]
		UILabel LeftNumLabel;
		[SerializeField]
		UILabel RightNumLabel;
		[SerializeField]
		UILabel ResultLabel;
		[SerializeField]
		UIButton DoneButton;

		int LeftNum;
		int RightNum;
		int ResultNum;
		bool isSolved;
		int UserInputNum = -1;
		const int MAX_ALLOWED_NUMBERS = 3;

		protected override void Init ()
		{
			isSolved = false;
			ChangeDoneButtonState ();
			GenerateRandomNumbers ();
			SetupOverlayStretch ();
			StartCheckResult ();
		}

		protected override void Dispose ()
		{
			OnExampleResolvedCallBack = null;
		}

		protected override void OnEnableController ()
		{
			UIEventListener.Get (DoneButton.gameObject).onClick = OnDoneButtonClicked;
		}

		protected override void OnDisableController ()
		{
			UIEventListener.Get (DoneButton.gameObject).onClick = null;
		}

		public void AddTextToResultLabel (int number)
		{
			// The answer is capped at three characters. The largest possible sum, 99 + 9 = 108,
			// still fits.
			if (ResultLabel.text.Length < MAX_ALLOWED_NUMBERS) {
				ResultLabel.text += number.ToString ();
			}
		}

		public void ClearResultLabel ()
		{
			ResultLabel.text = string.Empty;
		}


		void SetupOverlayStretch ()
		{
			var stretch = GetComponentInChildren<UIStretch> ();
			stretch.uiCamera = UnityEngine.Camera.main;
			stretch.enabled = true;
		}

		void GenerateRandomNumbers ()
		{
			var randomGenerator = new System.Random ();
			// LeftNum ranges from 10 to 99 and RightNum from 4 to 9, so for example 57 and 8 give
			// a ResultNum of 65.
			LeftNum = randomGenerator.Next (10, 100);
			RightNum = randomGenerator.Next (4, 10);
			LeftNumLabel.text = LeftNum.ToString ();
			RightNumLabel.text = RightNum.ToString ();
			ResultNum = LeftNum + RightNum;
		}

		public void OnDoneButtonClicked (GameObject go)
		{
			if (OnExampleResolvedCallBack != null) {
				OnExampleResolvedCallBack ();
				destroyController ();
			}
		}

		IEnumerator CheckResultCoroutine ()
		{
			while (true) {
				CheckResult ();
				yield return new WaitForFixedUpdate ();
			}
		}

		void CheckResult ()
		{
			// An empty label maps to -1, which can never equal a sum (the smallest is 14), so Done
			// stays disabled until digits are entered.
			UserInputNum = !string.IsNullOrEmpty (ResultLabel.text) ? int.Parse (ResultLabel.text) : -1;
			isSolved = UserInputNum == ResultNum;
			ChangeDoneButtonState ();
		}

		void ChangeDoneButtonState ()
		{
			DoneButton.isEnabled = isSolved;
		}

		void OnDestroy ()
		{
			StopAllCoroutines ();
		}

		public void OnCloseButtonClick ()
		{
			DestroyImmediate (gameObject);
		}

		void StartCheckResult ()
		{
			StartCoroutine (CheckResultCoroutine ());
		}
	}
}
