namespace LanlaNor
{
    public partial class GraphicForm
    {
        /// <summary>
        /// Tracks the keys held on this form. The designer form creates it in its constructor
        /// with its key handlers; its code reads it as base.keyboardControler.
        /// </summary>
        public KeyboardControler keyboardControler;
    }
}
