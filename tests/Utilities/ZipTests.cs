/*
 * Tests for the Zip utility against real temporary folders: one packs an archive that holds
 * another archive and checks that unzipping with the flag set clears the target and expands the
 * inner archive into a folder, the other checks that overwrite extraction replaces an existing
 * file and that an entry pointing above the target throws IOException.
 */
using System.IO;
using System.IO.Compression;
using GaltaRa.Utilities.Systems;
using Xunit;

namespace GaltaRa.Tests.Utilities
{
    public class ZipTests
    {
        private static string NewFolder()
        {
            // A random name gives each test its own folder, so runs do not see each other's files.
            string folder = Path.Combine(Path.GetTempPath(), "galtara-zip-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void CreateThenUnzipExtractsNestedArchives()
        {
            string root = NewFolder();
            string inner = Path.Combine(root, "inner");
            Directory.CreateDirectory(inner);
            File.WriteAllText(Path.Combine(inner, "deep.txt"), "deep");
            string source = Path.Combine(root, "source");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "top.txt"), "top");
            // Inner is zipped into source before source itself is zipped, so outer.zip carries
            // pack.v1.zip as an entry.
            Zip.Create(inner, Path.Combine(source, "pack.v1.zip"));
            string archive = Path.Combine(root, "outer.zip");
            Zip.Create(source, archive);

            string target = Path.Combine(root, "out");
            Directory.CreateDirectory(target);
            // This leftover file shows whether passing true clears the target before extraction.
            File.WriteAllText(Path.Combine(target, "stale.txt"), "old");
            Zip.Unzip(archive, target, true);

            Assert.False(File.Exists(Path.Combine(target, "stale.txt")));
            Assert.Equal("top", File.ReadAllText(Path.Combine(target, "top.txt")));
            // The nested archive pack.v1.zip is expected as folder "pack", so everything from the
            // first dot of its name is dropped.
            Assert.Equal("deep", File.ReadAllText(Path.Combine(target, "pack", "deep.txt")));
        }

        [Fact]
        public void UnZipWithOverwriteReplacesFilesAndRejectsEntriesLeavingTheFolder()
        {
            string root = NewFolder();
            string archive = Path.Combine(root, "a.zip");
            using (ZipArchive zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            {
                using (StreamWriter w = new StreamWriter(zip.CreateEntry("file.txt").Open()))
                    w.Write("new");
            }
            string target = Path.Combine(root, "target");
            Directory.CreateDirectory(target);
            File.WriteAllText(Path.Combine(target, "file.txt"), "old");
            Zip.UnZipWithOverwrite(archive, target);
            Assert.Equal("new", File.ReadAllText(Path.Combine(target, "file.txt")));

            string evil = Path.Combine(root, "evil.zip");
            using (ZipArchive zip = ZipFile.Open(evil, ZipArchiveMode.Create))
            {
                // This entry name climbs one level out of target, into root.
                using (StreamWriter w = new StreamWriter(zip.CreateEntry("../escaped.txt").Open()))
                    w.Write("x");
            }
            Assert.Throws<IOException>(() => Zip.UnZipWithOverwrite(evil, target));
            // Confirms that nothing was written outside the target before the throw.
            Assert.False(File.Exists(Path.Combine(root, "escaped.txt")));
        }
    }
}
