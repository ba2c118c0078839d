/*
 * Shows a review prompt: PromptReview opens the community dialog through the given DialogBuilder,
 * and OpenReviewPage opens the review web page.
 */
using UnityEngine;

public class ReviewManager : MonoBehaviour
{
  private static readonly string STORE_ID = "com.zalrito.zangyo";
  private static readonly string REVIEW_URL = "https://www.taptap.com/app/68052/review";

  private bool _canReviewInApp;

  public void PromptReview(DialogBuilder builder)
  {
    // When in-app review is flagged as possible, no dialog is shown.
    if (_canReviewInApp)
    {
      return;
    }
    else
    {
      builder.StartDialog((int)DIALOG_STATES.COMMUNITY_DIALOG);
    }
  }

  public void OpenReviewPage()
  {
    Application.OpenURL(REVIEW_URL);
  }
}
