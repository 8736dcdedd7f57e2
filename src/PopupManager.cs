using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Kept across scenes with its two popups: a notification, and a question with a negative and a
/// positive answer.
/// </summary>
public class PopupManager : MonoBehaviour
{
	private static PopupManager instance;

	public NotificationPopup Notification;
	public AnswerPopup Answer;

	public static PopupManager Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// Shows the notification and hides it after the given seconds.
	/// </summary>
	public void NotificationTimer(float seconds)
	{
		StopAllCoroutines();
		Notification.Show();
		StartCoroutine(HideNotification(seconds));
	}

	private IEnumerator HideNotification(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		Notification.Hide();
	}

	public class NotificationPopup : MonoBehaviour
	{
		public Text title;
		public Text content;

		public void SetTitle(string text)
		{
			title.text = text;
		}

		public void SetContent(string text)
		{
			content.text = text;
		}

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}

	public class AnswerPopup : NotificationPopup
	{
		public delegate void OnClickListener();

		public Button negative;
		public Button positive;

		public void SetNegative(string text)
		{
			negative.GetComponentInChildren<Text>().text = text;
		}

		public void SetPositive(string text)
		{
			positive.GetComponentInChildren<Text>().text = text;
		}

		/// <summary>
		/// The listeners replace those of the previous question.
		/// </summary>
		public void Show(OnClickListener negativeListener, OnClickListener positiveListener)
		{
			negative.onClick.RemoveAllListeners();
			negative.onClick.AddListener(() => negativeListener());
			positive.onClick.RemoveAllListeners();
			positive.onClick.AddListener(() => positiveListener());
			Show();
		}
	}
}
