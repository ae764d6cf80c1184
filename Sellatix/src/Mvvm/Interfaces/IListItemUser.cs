namespace Sellatix.Mvvm.Interfaces
{
    /// <summary>
    /// Marks a list row that shows a user. Nothing calls through it yet.
    /// </summary>
    public interface IListItemUser
    {
    }
}
