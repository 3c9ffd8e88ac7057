/*
 * Implements pull-to-refresh on a scroll view. While the user drags, an indicator shows whenever
 * the view is pulled below -scrollViewOffset. When a drag ends past that point, the callback fires
 * at most once per updateInterval of real time.
 */
using UnityEngine;

public class RefreshChecker : MonoBehaviour {
		public UIScrollView scrollView;
		public GameObject refreshIndicator;
		public float updateInterval;
		public float scrollViewOffset;

		public delegate void OnRefreshFinished();

		public OnRefreshFinished onRefreshFinished;

		/// <summary>
		/// Starts far in the past so the first pull can refresh at once.
		/// </summary>
		private float lastUpdateTime = -1000.0f;

		private void Start ()
		{
				this.scrollView.onDragFinished += HandleOnDragFinished;
				refreshIndicator.SetActive (false);
		}

		private void HandleOnDragFinished ()
		{
				// Uses real time, so a paused timescale doesn't block it. With a 5 s interval and
				// the last refresh at 10 s, a drag ending at 13 s is ignored.
				if (lastUpdateTime + updateInterval > Time.realtimeSinceStartup)
						return;

				if (scrollView.transform.localPosition.y < -scrollViewOffset) {
						lastUpdateTime = Time.realtimeSinceStartup;

						if (onRefreshFinished != null)
								onRefreshFinished ();
				}
		}

		private void Update ()
		{
				// The indicator follows the pull position only while dragging and is hidden once
				// the drag stops.
				if (scrollView.isDragging) {
						if (scrollView.transform.localPosition.y < -scrollViewOffset)
								refreshIndicator.SetActive (true);
						else
								refreshIndicator.SetActive (false);
				} else if (refreshIndicator.activeSelf) {
						refreshIndicator.SetActive (false);
				}
		}
}
