using NUnit.Framework;
using TelraRen;

namespace NUnitTests
{
    [TestFixture]
    class TestPreferences
    {
        [SetUp]
        public void Init()
        {
            
        }

        [Test]
        public void TestEncrypt()
        {
            Assert.AreEqual("/OWPvFaGPME=", Preferences.Encrypt("blah", "blohkey"));
        }

        [Test]
        public void TestDecrypt()
        {
            Assert.AreEqual("blah", Preferences.Decrypt("/OWPvFaGPME=", "blohkey"));
        }


    }
}
