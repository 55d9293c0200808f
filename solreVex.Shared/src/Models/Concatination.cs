namespace solreVex.Shared.Models
{
    /// <summary>
    /// Types used to concantinate constraints
    /// </summary>
    public enum Concatination
    {
        /// <summary>
        /// Used to define constraints that all must be met for the option to be open
        /// </summary>
        And,
        /// <summary>
        /// Used to define constraints that only one must be met for the option to be open
        /// </summary>
        Or
    }
}
