namespace PowerDiffBaseContract.StmBase.ChartFileIF
{
    /// <summary>
    /// Creates Statemate chart file instances.
    /// </summary>
    public interface IStmChartFileFactory
    {
    }
}

namespace PowerDiffBaseContract.ExternalFileIF
{
    /// <summary>
    /// Creates external file instances.
    /// </summary>
    public interface IExternalFileFactory
    {
    }

    /// <summary>
    /// A file of a model that is not a Statemate chart.
    /// </summary>
    public interface IExternalFile
    {
    }
}

namespace PowerDiffBaseImpl.BaseChartFile
{
    /// <summary>
    /// Creates Statemate chart file instances.
    /// </summary>
    public class StmChartFileFactory : PowerDiffBaseContract.StmBase.ChartFileIF.IStmChartFileFactory
    {
    }
}

namespace PowerDiffBaseImpl.ExternalFile
{
    /// <summary>
    /// Creates external file instances.
    /// </summary>
    public class ExternalFileFactory : PowerDiffBaseContract.ExternalFileIF.IExternalFileFactory
    {
    }
}

namespace MergeProtocolContract
{
    /// <summary>
    /// Protocol of a merge.
    /// </summary>
    public interface IMergeProtocol
    {
    }
}

namespace MergeProtocolImpl
{
    /// <summary>
    /// Protocol of a merge.
    /// </summary>
    public class MergeProtocol : MergeProtocolContract.IMergeProtocol
    {
    }
}
