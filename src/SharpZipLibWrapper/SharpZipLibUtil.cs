namespace SharpZipLibWrapper
{
    using System;
    using System.Collections.Generic;
    using ICSharpCode.SharpZipLib;
    using ICSharpCode.SharpZipLib.Zip;
    using ICSharpCode.SharpZipLib.Core;
    using System.IO;

    public class SharpZipLibUtil
    {
        private static string m_absolutePatheOfPdxXmlFile = null;

        public static string AbsolutePathOfPdxXmlFile
        {
            get
            {
                return m_absolutePatheOfPdxXmlFile;
            }
        }

        private static List<string> m_pdxPackageAttachments = new List<string>();

        public static List<string> PdxPackageAttachments
        {
            get
            {
                return m_pdxPackageAttachments;
            }
        }
        public static void ExtractPDX(string pdxFileName, string password, string outFolder)
        {
            // Clean up first
            m_absolutePatheOfPdxXmlFile = null;
            m_pdxPackageAttachments.Clear();

            ZipFile zf = null;
            try
            {
                FileStream fs = File.OpenRead(pdxFileName);
                zf = new ZipFile(fs);

                if (!String.IsNullOrEmpty(password))
                {
                    // AES encrypted entries are handled automatically
                    zf.Password = password;
                }

                foreach (ZipEntry zipEntry in zf)
                {
                    if (!zipEntry.IsFile)
                    {
                        // Ignore directories
                        continue;
                    }

                    String entryFileName = zipEntry.Name;
                    // Optionally match entrynames against a selection list here to skip as desired.
                    // The unpacked length is available in the zipEntry.Size property.

                    byte[] buffer = new byte[4096];     // 4K is optimum

                    // Manipulate the output filename here as desired.
                    String fullZipToPath = Path.Combine(outFolder, entryFileName);

                    if (!IsInsideFolder(outFolder, fullZipToPath))
                    {
                        // Skip entries that would be written outside the output folder
                        continue;
                    }

                    if (entryFileName.ToLower() != "pdx.xml")
                    {
                        m_pdxPackageAttachments.Add(fullZipToPath);
                    }
                    else
                    {
                        m_absolutePatheOfPdxXmlFile = fullZipToPath;
                    }
                    
                    // Entries may sit in folders, which the archive need not list as entries of their own.
                    Directory.CreateDirectory(Path.GetDirectoryName(fullZipToPath));
                    using (Stream zipStream = zf.GetInputStream(zipEntry))
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        StreamUtils.Copy(zipStream, streamWriter, buffer);
                    }
                }
            }
            finally
            {
                if (zf != null)
                {
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(String.IsNullOrEmpty(folder) ? "." : folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
    }
}
