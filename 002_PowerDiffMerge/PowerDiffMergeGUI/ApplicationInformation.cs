namespace PowerDiffMergeGUI {
  /// <summary>
  /// Product and company details of the running application, shared by the windows of the GUI.
  /// </summary>
  public sealed class ApplicationInformation
  {
    private static readonly ApplicationInformation instance_a = new ApplicationInformation();

    private ApplicationInformation()
    {
    }

    /// <summary>
    /// Get the shared instance
    /// </summary>
    public static ApplicationInformation getInstance()
    {
      return instance_a;
    }

    public string AssemblyProduct { get; set; }
    public string AssemblyProductPhone { get; set; }
    public string AssemblyProductSupport { get; set; }
    public string AssemblyVersion { get; set; }
    public string AssemblyCompany { get; set; }
    public string AssemblyCompanyAddress { get; set; }
    public string AssemblyCompanyWebaddress { get; set; }
  }
}
