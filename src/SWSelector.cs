/*
 * Shows or hides a pulsing Image indicator on this object, using one DOTween sequence that is
 * built once and reused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SWSelector : MonoBehaviour
{
	private Image mSingleSelIndicator;
	private Sequence mSingleIndicatingSeq;

	public void ShowSingleIndicator(bool show) {
		if (null == mSingleSelIndicator) {
			mSingleSelIndicator = transform.GetComponent<Image> ();
		}
		if (mSingleSelIndicator != null) {
			mSingleSelIndicator.gameObject.SetActive (show);

			if (show) {
				if (mSingleIndicatingSeq == null) {
					mSingleIndicatingSeq = DOTween.Sequence ();
					// One cycle fades to 0.1, up to 1.0 and back to 0.1, 0.8 seconds each and 2.4
					// seconds in all, looped int.MaxValue times.
					mSingleIndicatingSeq.Append (mSingleSelIndicator.DOFade (0.1f, 0.8f));
					mSingleIndicatingSeq.Append (mSingleSelIndicator.DOFade (1.0f, 0.8f));
					mSingleIndicatingSeq.Append (mSingleSelIndicator.DOFade (0.1f, 0.8f));

					mSingleIndicatingSeq.SetLoops (int.MaxValue);
				} else {
					mSingleIndicatingSeq.Restart ();
				}
			} else if (mSingleIndicatingSeq != null) {
				// Rewind returns the sequence to its start and pauses it, ready for Restart on the
				// next show.
				mSingleIndicatingSeq.Rewind ();
			}

		} else {
			SWLogUtil.Debug ("can not find indicator");
		}
	}
}
