using Xamarin.Forms;

namespace tellaLor
{
    /// <summary>
    /// The Forms application both activities load. The app's pages are not in this project, so its main
    /// page is a plain ContentPage.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            MainPage = new ContentPage();
        }
    }
}
