// Stand-in for Play's in-app review: launching the review flow prints it.
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace Xamarin.Google.Android.Play.Core.Review
{
    public class ReviewInfo
    {
    }

    public class ReviewManager
    {
        public Task<ReviewInfo> RequestReviewFlow()
        {
            return Task.FromResult(new ReviewInfo());
        }

        public Task LaunchReviewFlow(Activity activity, ReviewInfo reviewInfo)
        {
            // This always prints the review as shown, though Play may decide to show no dialog.
            Console.WriteLine("in-app review: shown over " + activity.GetType().Name);
            return Task.CompletedTask;
        }
    }

    public static class ReviewManagerFactory
    {
        public static ReviewManager Create(Context context)
        {
            return new ReviewManager();
        }
    }
}
