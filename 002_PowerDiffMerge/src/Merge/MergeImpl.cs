using MergeContract;
using MergeContract.FileTuples;
using MergeContract.Session;
using MergeProtocolContract;
using Utilities.TextDiff;

namespace MergeImpl
{
    /// <summary>
    /// The merge service, registered as IMergeService and IFileTupleService.
    /// </summary>
    public class MergeService : IMergeService, IFileTupleService
    {
        /// <param name="mergeProtocol">protocol the merges are written to, or null. No merge
        /// engine is part of this build, so nothing is written to it.</param>
        public MergeService(IMergeProtocol mergeProtocol)
        {
        }

        /// <summary>
        /// Start the service. No merge engine is part of this build, so there is nothing to start.
        /// </summary>
        public void start()
        {
        }

        /// <summary>
        /// Stop the service.
        /// </summary>
        public void stop()
        {
        }
    }

    /// <summary>
    /// Merges Statemate chart files, baseline aware.
    /// </summary>
    public class ChartFileMergeFactory : IFileMergeFactory
    {
    }

    /// <summary>
    /// Merges Statemate chart files as a delta merge.
    /// </summary>
    public class DeltaChartFileMergeFactory : IFileMergeFactory
    {
    }

    /// <summary>
    /// Merges long texts word by word.
    /// </summary>
    public class LongTextMergeService : ILongTextMergeService<WordDiffResult>
    {
    }
}

namespace MergeImpl.UndoRedoEntities
{
    /// <summary>
    /// Makes the merges of a chart file merge factory undoable.
    /// </summary>
    public class UndoableChartFileMergeFactory : IFileMergeFactory
    {
        /// <param name="fileMergeFactory">the factory whose merges are made undoable</param>
        public UndoableChartFileMergeFactory(IFileMergeFactory fileMergeFactory)
        {
        }
    }
}

namespace MergeImpl.FileTuples
{
    /// <summary>
    /// Merges external files with the given difference status behaviour.
    /// </summary>
    public class ExternalFileMergeFactory : IFileMergeFactory
    {
        /// <param name="behaviour">a BaselineAwareDifferenceStatusFileBehavior or a DeltaDifferenceStatusFileBehavior</param>
        public ExternalFileMergeFactory(object behaviour)
        {
        }
    }

    /// <summary>
    /// Difference status of files of type T, taken against the baseline.
    /// </summary>
    public class BaselineAwareDifferenceStatusFileBehavior<T>
    {
    }

    /// <summary>
    /// Difference status of files of type T in a delta merge.
    /// </summary>
    public class DeltaDifferenceStatusFileBehavior<T>
    {
    }
}

namespace MergeImpl.Session
{
    /// <summary>
    /// Manages the workspace of a merge session.
    /// </summary>
    public class WorkspaceManager : IWorkspaceManager
    {
    }
}
