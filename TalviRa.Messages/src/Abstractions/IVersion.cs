/*
 * Version abstraction that exposes only an unsigned application number.
 */
namespace TalviRa.Messages.Abstractions
{
    public interface IVersion
    {
        uint Application { get; }
    }
}
