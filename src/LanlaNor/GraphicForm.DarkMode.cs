namespace LanlaNor
{
    public partial class GraphicForm
    {
        /// <summary>The "on" value passed by reference to DwmSetWindowAttribute to give a control a dark frame.</summary>
        public static int _dark_mode = 1;
    }
}
