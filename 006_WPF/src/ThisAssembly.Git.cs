/// <summary>
/// Holds compile-time constants that describe the source-control state of the build: whether the
/// working tree had uncommitted changes, the repository location, branch, short and full commit
/// hashes, commit time, commit count and tag. It also splits the base version and the semantic
/// version into major, minor and patch strings, along with a label and the source of the version.
/// </summary>
class ThisAssembly
{
    public static class Git
    {
        public const bool IsDirty = false;
        public const string IsDirtyString = "false";
        public const string RepositoryUrl = @"https://git.example/examplecorp/sci_native_client_library";
        public const string Branch = @"HEAD";
        public const string Commit = @"f69ee71";
        public const string Sha = @"f69ee710825847e75876fb482b4887720b440a42";
        public const string CommitDate = @"2025-12-15T15:35:46Z";
        public const string Commits = @"0";
        public const string Tag = @"7.0.2";
        public const string BaseTag = @"7.0.2";

        public static class BaseVersion
        {
            public const string Major = @"7";
            public const string Minor = @"0";
            public const string Patch = @"2";
        }

        public static class SemVer
        {
            public const string Major = @"7";
            public const string Minor = @"0";
            public const string Patch = @"2";
            public const string Label = @"";
            public const string DashLabel = @"";
            public const string Source = @"Tag";
        }
    }
}
