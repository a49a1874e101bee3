namespace Utilities.TextDiff
{
    /// <summary>
    /// Result of a word by word comparison of two long texts.
    /// </summary>
    public class WordDiffResult
    {
    }
}
