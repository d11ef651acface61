/*
 * An action that can be done and then undone through Undo.
 */
namespace Match3Engine.Core.Command
{
    public interface ICommand
    {
        void Do();

        void Undo();
    }
}
