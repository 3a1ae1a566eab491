// Stand-in for Prism.Services' page dialogs: the service the container hands to ContactService. The
// app shows no dialog, so it has no members yet.
namespace Prism.Services
{
    public interface IPageDialogService
    {
    }

    public class PageDialogService : IPageDialogService
    {
    }
}
