namespace LinkArtifact.Dal.Tools
{
    /// <summary>
    /// AMF类型
    /// </summary>
    public enum AMFType
    {
        /// <summary>
        /// AMF0反射
        /// </summary>
        AMF0,
        /// <summary>
        /// AMF3反射
        /// </summary>
        AMF3
    }
}
