using System.IO;

namespace ZaldaRo.Word.IO
{
    /// <summary>
    /// A word store on disk: under its root, a workspace folder holds the speller word lists
    /// (_repo) and the texts that words are learned from (_doc).
    /// </summary>
    public class DiskDb
    {
        private readonly string root;

        public DiskRepository RepoRepository { get; private set; }
        public DiskRepository DocumentRepository { get; private set; }

        public DiskDb(string root)
        {
            this.root = root;
        }

        /// <summary>
        /// Creates the workspace folders when missing; "" uses the root itself.
        /// </summary>
        public DiskDb InitDbFolder(string name)
        {
            string folder = Path.Combine(this.root, name);
            this.RepoRepository = new DiskRepository(Path.Combine(folder, "_repo"));
            this.DocumentRepository = new DiskRepository(Path.Combine(folder, "_doc"));
            return this;
        }
    }

    public class DiskRepository
    {
        public string RootDirectory { get; }

        public DiskRepository(string rootDirectory)
        {
            this.RootDirectory = rootDirectory;
            Directory.CreateDirectory(rootDirectory);
        }
    }
}
