namespace MergeContract
{
    /// <summary>
    /// Merges the models of a session.
    /// </summary>
    public interface IMergeService
    {
    }

    /// <summary>
    /// Creates the merge of one kind of file; its registration properties name the file types
    /// and merge types it supports.
    /// </summary>
    public interface IFileMergeFactory
    {
    }

    /// <summary>
    /// Merges long texts, with T the result of their comparison.
    /// </summary>
    public interface ILongTextMergeService<T>
    {
    }
}

namespace MergeContract.FileTuples
{
    /// <summary>
    /// Pairs the files of the models that are merged.
    /// </summary>
    public interface IFileTupleService
    {
    }
}

namespace MergeContract.Session
{
    /// <summary>
    /// Manages the workspace of a merge session.
    /// </summary>
    public interface IWorkspaceManager
    {
    }
}
