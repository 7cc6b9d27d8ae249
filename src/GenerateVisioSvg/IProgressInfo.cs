namespace GenerateVisioSvg
{
    /// <summary>
    /// Progress sink handed to the publisher; BaseExport implements it.
    /// </summary>
    public interface IProgressInfo
    {
        void ReportProgress(string message);
        void AddResource(string name);
        void RemoveResource(string name);
    }
}
