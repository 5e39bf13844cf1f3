/*
 * Runs the periodic cloud save. Refresh schedules a check 20 seconds later, and each check
 * reschedules itself every 300 seconds and then uploads. One upload bundles changed social maps,
 * newer level scores and changed user data into a SaveScore request. The scores and social maps in
 * the response are fed back to the score and social map managers. The social map event controls
 * whether maps are sent even when unchanged; it is reset to 24 hours after maps come back.
 */
using UnityEngine;

namespace Welrinor.Dalmelix
{
	//This should take care of posting score. Updating userdata.
	public class DalmelixScoreSaver : MonoBehaviour
	{
		const float SAVE_SCORE_REPEAT_RATE = 300f;

		const string EVENT_SOCIAL_MAP_UPLOAD = "DalmelixScoreSaver.EVENT_SOCIAL_MAP_UPLOAD";
		const int SOCIAL_MAP_UPLOAD_HOURS = 24;

		/// <summary>
		/// Set while a request is in flight, so an overlapping check returns early. It is cleared
		/// in the callback on success and on failure.
		/// </summary>
		bool isUploading = false;

		int? tweenId;

        public void IdentityChanged()
        {
            // Makes the social map event ready now, so the next upload sends the maps even if they
            // have not changed.
            WelrinorSingleton<WelrinorEventManager>.Instance.NowEvent(EVENT_SOCIAL_MAP_UPLOAD);
        }

		public void Refresh()
		{
            tweenId = LeanTween.delayedCall(20, CheckUploadScore).id;
		}

		void UploadScore()
		{
			if (!Dalmelix.Instance.IsAuthConnected || isUploading)
			{
				WelrinorLog.Warn("UploadScore is already upload or not connected: " + isUploading);
				return;
			}
			isUploading = true;

			SaveScoreRequest request = new SaveScoreRequest();
			request.SocialMaps = Dalmelix.Instance.SocialMapManager.GetSocialMapsToUpload(
				WelrinorSingleton<WelrinorEventManager>.Instance.IsReady(EVENT_SOCIAL_MAP_UPLOAD));
			request.Scores = Dalmelix.Instance.ScoreManager.GetScoresToUpload();
			request.MyData = Dalmelix.Instance.UserDataManager.GetUserDataToUpload();
			// A request left with nothing after CleanUp is dropped without a cloud call.
			request.CleanUp();

			if (!request.HasDataToSave())
			{
				WelrinorLog.Warn("UploadScore has no scores to save. Ignoring the request");
				isUploading = false;
				return;
			}
			WelrinorSingleton<DalmelixCloud>.Instance.InvokeCloud("SaveScore",
				request.ToJson(),
				(bool succes, string result) =>
				{
					if (succes)
					{
						ScoresSavedToCloud(request,
							WelrinorJsonConvert.Deserialize<SaveScoreResponse>(result));
					}
					isUploading = false;
				});
		}


		public void CheckUploadScore()
		{
			if (!Dalmelix.Instance.CAN_POST_SCORE) { return; }

			// Cancels any pending check before scheduling the next one, so only one repeating
			// timer stays active.
			OnDestroy();
			tweenId = LeanTween.delayedCall(SAVE_SCORE_REPEAT_RATE, CheckUploadScore).id;
			UploadScore();
		}
		void OnDestroy()
		{
			if (tweenId != null)
			{
				LeanTween.cancel((int)tweenId);
			}
		}
		/// <summary>
		/// Scores are merged before social maps. Only a response that contains maps restarts the
		/// 24-hour wait for forced map uploads.
		/// </summary>
		private void ScoresSavedToCloud(SaveScoreRequest request, SaveScoreResponse response)
		{
			if (response.Scores != null)
			{
				Dalmelix.Instance.ScoreManager.ScoreListLoaded(response.Scores);
			}
			if (response.SocialMaps != null)
			{
				WelrinorSingleton<WelrinorEventManager>.Instance.ResetRegisterEventHours(EVENT_SOCIAL_MAP_UPLOAD, SOCIAL_MAP_UPLOAD_HOURS);
				Dalmelix.Instance.SocialMapManager.SocialMapsLoaded(response.SocialMaps);
			}
		}
	}
}
