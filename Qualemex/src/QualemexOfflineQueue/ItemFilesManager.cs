using System;
using System.IO;
using System.Collections.Generic;
using Qualemex.Properties;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using MiraTix;

namespace Qualemex.QualemexOfflineQueue
{
    /// <summary>
    /// Stores one queue item per file, named by QueuedAt ticks plus ".mnc". The contents are base64
    /// TripleDES ciphertext, then the uppercase hex SHA-1 of the plain XML, then hashKey.
    /// </summary>
    class ItemFilesManager
    {
        public static string hashKey = "HASH_KEY_PLACEHOLDER";
        private static string theUsualStringNothingImportant = "ENCRYPTION_KEY_PLACEHOLDER";

        public static void SaveQueueItemToFile(QueueItem qItem, string workingFolder)
        {
            // workingFolder is joined without a separator, so it must end with one. Items with
            // equal ticks map to the same file, and CreateText overwrites it.
            string fileName = workingFolder + qItem.QueuedAt.Ticks + ".mnc";
            string serializedItem = serializeQueueItem(qItem);
            TextWriter tw = File.CreateText(fileName);
            tw.Write(serializedItem);
            tw.Close();
        }

        public static List<QueueItem> ExtractQueueItemsFromFiles(string workingFolder)
        {
            List<QueueItem> items = new List<QueueItem>();

            // Creating the folder means a first run returns an empty list instead of throwing.
            if (!Directory.Exists(workingFolder))
                Directory.CreateDirectory(workingFolder);

            foreach (string s in Directory.GetFiles(workingFolder))
            {
                string fileData;
                using (TextReader tr = new StreamReader(s))
                    fileData = tr.ReadToEnd();

                // Extract timestamp from filename
                string fileName = (new FileInfo(s)).Name;
                string timeString = Path.GetFileNameWithoutExtension(fileName);

                // Files whose name is not a number, or whose content cannot be parsed, are
                // skipped. Items that fail the hash check come back with Error status and are
                // dropped here too.
                try
                {
                    long timeAdded = Int64.Parse(timeString);
                    QueueItem qi = deserializeQueueItem(fileData, timeAdded);
                    if (qi.Status != QueueStatus.Error)
                    {
                        items.Add(qi);
                    }
                }
                catch
                {

                }

            }

            return items;
        }

        private static void sortQueueItemsByDate(List<QueueItem> items)
        {

        }

        /// <summary>
        /// Returns true only when a file existed and was deleted. It returns false when the file is
        /// missing or the delete throws.
        /// </summary>
        public static bool DeleteQueueFile(QueueItem qItem, string workingFolder)
        {
            string fileName = workingFolder + qItem.QueuedAt.Ticks + ".mnc";
            try
            {

                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                    return true;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        private static string serializeQueueItem(QueueItem qItem)
        {
            
            // Text fields are XML-escaped. The body goes in CDATA, and each "]]>" is split across
            // two sections so it cannot close the section early; InnerText joins the pieces back
            // together.
            string xml = "<queue_item>" +
                "<status>" + (int)qItem.Status + "</status>" +
                "<queued_at>" + qItem.QueuedAt.Ticks + "</queued_at>" +
                "<owner>" + SecurityElement.Escape(qItem.Owner) + "</owner>" +
                "<password>" + SecurityElement.Escape(qItem.Password) + "</password>" +
                "<permission>" + SecurityElement.Escape(qItem.PermissionLevel.Id) + "</permission>" +
                "<item_data>" +
                "<title>" + SecurityElement.Escape(qItem.ItemData.Title) + "</title>" +
                "<source>" + SecurityElement.Escape(qItem.ItemData.Source) + "</source>" +
                "<body><![CDATA[" + qItem.ItemData.Body.Replace("]]>", "]]]]><![CDATA[>") + "]]></body>" +
                "</item_data>" +
                "</queue_item>";

            string encryptedXml = Encrypt(xml);
            // The hash covers the plain XML, so checking it requires decrypting first.
            string hash = CalculateSHA1(xml);

            return encryptedXml + hash + hashKey;
        }

        private static QueueItem deserializeQueueItem(string serializedItem, long timestamp)
        {
            // The trailer is the SHA-1 hex (20 bytes give 40 characters) plus hashKey. A file
            // shorter than that makes Substring throw, and the caller skips the file.
            int hashLength = CalculateSHA1("some_text").Length + hashKey.Length;
            string encryptedItem = serializedItem.Substring(0, serializedItem.Length - hashLength);
            string itemHash = serializedItem.Substring(serializedItem.Length - hashLength);

            try
            {
                string itemXml = Decrypt(encryptedItem);
                string calcHash = CalculateSHA1(itemXml) + hashKey;
                // On a mismatch the item is rebuilt as Error, using the timestamp from the file
                // name.
                if (calcHash != itemHash)
                {
                    return new QueueItem(new DateTime(timestamp), QueueStatus.Error, new McItemData("Broken Item", "", ""));
                }

                return extractItemFromXmlString(itemXml);
            }
            catch
            {
                return new QueueItem(new DateTime(timestamp), QueueStatus.Error, new McItemData("Broken Item", "", ""));
            }
        }

        private static QueueItem extractItemFromXmlString(string xmlString)
        {
            QueueItem qi = new QueueItem();

            XmlDocument xDoc = new XmlDocument();
            // A null resolver keeps the parser from fetching any external resources the XML refers
            // to.
            xDoc.XmlResolver = null;
            xDoc.LoadXml(xmlString);

            qi.Status = (QueueStatus)Int32.Parse(xDoc.SelectSingleNode("/queue_item/status").InnerText);
            qi.Owner = xDoc.SelectSingleNode("/queue_item/owner").InnerText;
            qi.Password = xDoc.SelectSingleNode("/queue_item/password").InnerText;
            // The permission id is passed as both constructor arguments.
            qi.PermissionLevel = new McItemPermission(xDoc.SelectSingleNode("/queue_item/permission").InnerText,
                                                        xDoc.SelectSingleNode("/queue_item/permission").InnerText);
            long ticks = Int64.Parse(xDoc.SelectSingleNode("/queue_item/queued_at").InnerText);
            qi.QueuedAt = new DateTime(ticks);

            qi.ItemData = new McItemData(xDoc.SelectSingleNode("/queue_item/item_data/title").InnerText,
                                            xDoc.SelectSingleNode("/queue_item/item_data/source").InnerText,
                                            xDoc.SelectSingleNode("/queue_item/item_data/body").InnerText);

            return qi;
        }

        public static string CalculateSHA1(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            SHA1CryptoServiceProvider cryptoTransformSHA1 =
                new SHA1CryptoServiceProvider();
            string hash =
                BitConverter.ToString(cryptoTransformSHA1.ComputeHash(buffer)).Replace("-", "");

            return hash;
        }

        public static string Encrypt(string toEncrypt)
        {
            byte[] key;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

            MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
            // The key is the 16-byte MD5 of the secret string. Encrypt and Decrypt must keep the
            // same key, mode and padding, or existing files stop decrypting and are dropped as
            // broken.
            key = hashMD5.ComputeHash(UTF8Encoding.UTF8.GetBytes(theUsualStringNothingImportant));

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = key;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string Decrypt(string toDecrypt)
        {
            byte[] key;
            byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);

            MD5CryptoServiceProvider hashMD5 = new MD5CryptoServiceProvider();
            key = hashMD5.ComputeHash(UTF8Encoding.UTF8.GetBytes(theUsualStringNothingImportant));

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = key;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            return UTF8Encoding.UTF8.GetString(resultArray);
        }
    }
}
