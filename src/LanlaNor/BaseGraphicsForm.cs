namespace LanlaNor
{
    /// <summary>
    /// A top-level form that owns the keyboard state of a graphic window (the application's main
    /// forms). Message boxes clear its key status when they close, since key releases made while
    /// the box had focus never reach it.
    /// </summary>
    public class BaseGraphicsForm : GraphicForm
    {
        public BaseGraphicsForm(AbstractGraphicWindow abstractGraphicWindow)
            : base(abstractGraphicWindow)
        {
        }
    }

    /// <summary>
    /// The application form a designer or player window runs in; key presses it passes on to its
    /// panels carry it as the sender.
    /// </summary>
    public class AbstractAppForm : BaseGraphicsForm
    {
        public AbstractAppForm(AbstractGraphicWindow abstractGraphicWindow)
            : base(abstractGraphicWindow)
        {
        }
    }
}
