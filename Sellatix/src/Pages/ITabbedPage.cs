namespace Sellatix.Pages
{
    /// <summary>
    /// A page that handles its own appearing and disappearing when shown inside a tab container.
    /// </summary>
    public interface ITabbedPage
    {
        void OnPageAppearing();

        void OnPageDisappearing();
    }
}
