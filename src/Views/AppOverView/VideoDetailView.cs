/*
 * While shown, this page sends "allowLandScape" through MessagingCenter, and "preventLandScape"
 * when it goes away. It is the sender, so subscribers must name VideoDetailView as the sender
 * type.
 */
using Xamarin.Forms;

namespace tellaLor.Views.AppOverView
{
    /// <summary>The video page; the activity shows it in landscape.</summary>
    public class VideoDetailView : ContentPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send(this, "allowLandScape");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Send(this, "preventLandScape");
        }
    }
}
