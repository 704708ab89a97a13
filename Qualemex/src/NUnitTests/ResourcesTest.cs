using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using NUnit.Framework;
using Qualemex;
using Qualemex.ErrorsHandling;

namespace NUnitTests
{
    [TestFixture]
    public class ResourcesTest
    {
        private static string SourceFolder([CallerFilePath] string testFile = "")
        {
            // CallerFilePath is this file's path at compile time; two steps up from
            // src/NUnitTests/ResourcesTest.cs give src, so the sources must still be there when
            // the tests run.
            return Path.GetDirectoryName(Path.GetDirectoryName(testFile));
        }

        private static string[] ProgramSources()
        {
            // Any path containing "NUnitTests" is left out, so these tests' own patterns are not
            // checked.
            return Directory.GetFiles(SourceFolder(), "*.cs", SearchOption.AllDirectories).Where(f => !f.Contains("NUnitTests")).ToArray();
        }

        [Test]
        public void TestEnglishFileHoldsEveryKeyTheCodeReads()
        {
            TelraRen.Properties english = new TelraRen.Properties();
            english.Load(Path.Combine(SourceFolder(), "language", "en", "clipper_en.properties"));
            foreach (string file in ProgramSources())
                foreach (Match m in Regex.Matches(File.ReadAllText(file), @"m_ResourceManager\.GetString\(""(\w+)""\)"))
                    Assert.IsTrue(english.ContainsKey(m.Groups[1].Value), m.Groups[1].Value + " read in " + file);
        }

        [Test]
        public void TestEveryResourceTheCodeReadsIsEmbedded()
        {
            foreach (string file in ProgramSources())
            {
                string text = File.ReadAllText(file);
                foreach (Match m in Regex.Matches(text, @"Properties\.Resources\.(\w+)"))
                    Assert.IsNotNull(typeof(Qualemex.Properties.Resources).GetProperty(m.Groups[1].Value,
                        BindingFlags.Static | BindingFlags.NonPublic).GetValue(null), m.Groups[1].Value);
                // Only the first ComponentResourceManager in a file is used.
                Match owner = Regex.Match(text, @"ComponentResourceManager\(\s*typeof\((\w+)\)\)");
                if (!owner.Success)
                    continue;
                ComponentResourceManager resources = new ComponentResourceManager(
                    typeof(Clipper).Assembly.GetTypes().First(t => t.Name == owner.Groups[1].Value));
                foreach (Match m in Regex.Matches(text, @"resources\.Get(?:Object|String)\(""([^""]+)""\)"))
                    Assert.IsNotNull(resources.GetObject(m.Groups[1].Value), owner.Groups[1].Value + ": " + m.Groups[1].Value);
            }
        }

        [Test]
        public void TestFormsReadTheirResources()
        {
            // Building each form reads its resources; it is disposed at once.
            Assert.DoesNotThrow(() => new AboutForm().Dispose());
            Assert.DoesNotThrow(() => new ExceptionSender(null).Dispose());
        }
    }
}
