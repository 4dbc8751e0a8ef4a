/*
 * Shows or hides the methods pane and moves the focus into it.
 */
namespace LannoTo.ORDesigner.Extensibility
{
    internal interface IView
    {
        bool MethodsPaneVisible { get; set; }
        void SetFocusToMethodPane(bool toFirst);
    }
}
