namespace LanlaNor
{
    /// <summary>
    /// The product's name as the program writes it into files and folder names (the same name
    /// StartForm shows).
    /// </summary>
    public static class ApplicationNaming
    {
        public const string productName = "VoidWorld";
        public static readonly string productNameUnspaced = productName.Replace(" ", string.Empty);
    }
}
