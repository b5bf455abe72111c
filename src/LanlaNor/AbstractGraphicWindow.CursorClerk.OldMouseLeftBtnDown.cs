namespace LanlaNor
{
    public partial class AbstractGraphicWindow
    {
        public partial class CursorClerk
        {
            /// <summary>Same as mouseLeftBtnDown; older name still read by some callers.</summary>
            public bool mouseLeftBtnDown_XXX
            {
                get { return this.mouseLeftBtnDown; }
            }
        }
    }
}
