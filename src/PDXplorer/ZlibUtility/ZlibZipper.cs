using System;
using System.IO;
using System.Runtime.InteropServices;

/// \cond DOCUMENT_PRIVATE
namespace PDXplorer.ZlibUtility
{
    /// <summary>
    /// Wraps the native zip writer around one archive handle; CreateArchive must run before
    /// AddFileToArchive, and CloseArchive must run last or the archive's central directory is never
    /// written.
    /// </summary>
    public class ZlibZipper
    {
        #region zip structs
        /// <summary>
        /// Field order and 32-bit width must match the native layout, because the struct is passed
        /// by reference to the native open call.
        /// </summary>
        public struct ZipDateTime
        {
            public UInt32 second;
            public UInt32 minute;
            public UInt32 hour;
            public UInt32 day;
            public UInt32 month;
            public UInt32 year;
        }

        /// <summary>
        /// Left zeroed by AddFileToArchive, so entries carry no date or attributes.
        /// </summary>
        public struct ZipFileInfo
        {
            public ZipDateTime dateTime;
            public UInt32 dosDate;
            public UInt32 internalFileAttributes;
            public UInt32 externalFileAttributes;
        }
        #endregion

        #region zlib imports

        /// <summary>
        /// The native calls take the handle as an opaque pointer; CreateArchive reports a zero
        /// handle from a failed open, so no later call gets it.
        /// </summary>
        [DllImport("zlib.dll")]
        private static extern IntPtr zipOpen(string pathName, Int32 append);

        [DllImport("zlib.dll")]
        private static extern Int32 zipOpenNewFileInZip2(IntPtr file, string filename, ref ZipFileInfo zipfi, IntPtr extrafield_local, UInt32 size_extrafield_local, IntPtr extrafield_global, UInt32 size_extrafield_global, string comment, Int32 method, Int32 level);

        [DllImport("zlib.dll")]
        private static extern Int32 zipOpenNewFileInZip(IntPtr file, string filename, ref ZipFileInfo zipfi, IntPtr extrafield_local, UInt32 size_extrafield_local, IntPtr extrafield_global, UInt32 size_extrafield_global, string comment, Int32 method, Int32 level);

        [DllImport("zlib.dll")]
        private static extern Int32 zipWriteInFileInZip(IntPtr file, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)]Byte[] buf, UInt32 len);

        [DllImport("zlib.dll")]
        private static extern Int32 zipCloseFileInZip(IntPtr file);

        [DllImport("zlib.dll")]
        private static extern Int32 zipCloseFileInZipRaw(IntPtr file, UInt64 uncompressed_size, UInt64 crc32);

        [DllImport("zlib.dll")]
        private static extern Int32 zipClose(IntPtr file, string global_comment);

        /// <summary>
        /// Shared by CreateArchive, AddFileToArchive and CloseArchive, so one instance can hold
        /// only one open archive at a time.
        /// </summary>
        private IntPtr archiveFile;
        #endregion

        #region methods
        public ZlibZipper() { }

        /// <summary>
        /// public modifier for importet zlib zipOpen native function
        /// </summary>
        /// <param name="pathName">path name to the zip file to create</param>
        /// <param name="append">if 0, the file is created</param>
        /// <returns></returns>
        public IntPtr ZipOpen(string pathName, Int32 append)
        {
            return zipOpen(pathName, append);
        }

        /// <summary>
        /// public modifier for importet zlib zipOpenNewFileInZip native function
        /// has the same params, that zlib zipOpenNewFileInZip has
        /// </summary>
        /// <returns></returns>
        public Int32 ZipOpenNewFileInZip(IntPtr file, string filename, ref ZipFileInfo zipfi, IntPtr extrafield_local, UInt32 size_extrafield_local, IntPtr extrafield_global, UInt32 size_extrafield_global, string comment, Int32 method, Int32 level)
        {
            return zipOpenNewFileInZip(file, filename, ref zipfi, extrafield_local, size_extrafield_local, extrafield_global, size_extrafield_global, comment, method, level);
        }

        /// <summary>
        /// public modifier for importet zlib zipOpenNewFileInZip2 native function
        /// has the same params, that zlib zipOpenNewFileInZip2 has
        /// </summary>
        /// <returns></returns>
        public Int32 ZipOpenNewFileInZip2(IntPtr file, string filename, ref ZipFileInfo zipfi, IntPtr extrafield_local, UInt32 size_extrafield_local, IntPtr extrafield_global, UInt32 size_extrafield_global, string comment, Int32 method, Int32 level)
        {
            return zipOpenNewFileInZip2(file, filename, ref zipfi, extrafield_local, size_extrafield_local, extrafield_global, size_extrafield_global, comment, method, level);
        }
        /// <summary>
        /// public modifier for importet zlib zipWriteInFileInZip native function
        /// has the same params, that zlib zipWriteInFileInZip has
        /// </summary>
        /// <returns></returns>
        public Int32 ZipWriteInFileInZip(IntPtr file, Byte[] buf, UInt32 len)
        {
            return zipWriteInFileInZip(file, buf, len);
        }

        /// <summary>
        /// public modifier for importet zlib zipCloseFileInZip native function
        /// has the same params, that zlib zipCloseFileInZip has
        /// </summary>
        /// <returns></returns>
        public Int32 ZipCloseFileInZip(IntPtr file)
        {
            return zipCloseFileInZip(file);
        }

        /// <summary>
        /// public modifier for importet zlib zipCloseFileInZipRaw native function
        /// has the same params, that zlib zipCloseFileInZipRaw has
        /// </summary>
        /// <returns></returns>
        public Int32 ZipCloseFileInZipRaw(IntPtr file, UInt64 uncompressed_size, UInt64 crc32)
        {
            return zipCloseFileInZipRaw(file, uncompressed_size, crc32);
        }

        /// <summary>
        /// public modifier for importet zlib zipClose native function
        /// has the same params, that zlib zipClose has
        /// </summary>
        /// <returns></returns>
        public Int32 ZipClose(IntPtr file, string global_comment)
        {
            return zipClose(file, global_comment);
        }

        /// <summary>
        /// create an archive on the disk
        /// </summary>
        /// <param name="fileName">the absolute path of the archive</param>
        /// <returns>return true if it worked</returns>
        public bool CreateArchive(string fileName)
        {
            FileInfo finfo = new FileInfo(fileName);
            // An existing file is left untouched and reported as false; the archive is opened only
            // for a new path, and a failed open is reported as false too.
            if (!finfo.Exists)
            {
                this.archiveFile = ZipOpen(fileName, 0);
                return this.archiveFile != IntPtr.Zero;
            }

            return false;
        }

        /// <summary>
        /// create an archive on the disk
        /// </summary>
        /// <param name="absoluteFileName">the absolute path of the archive file</param>
        /// <param name="overWrite">overwrite if file allready exists</param>
        public void CreateArchive(string absoluteFileName, bool overWrite)
        {
            // Opening with FileMode.Create truncates any existing file to zero length before the
            // native open call creates the archive.
            if (overWrite)
            {
                FileStream tWriter = new FileStream(absoluteFileName, FileMode.Create);
                tWriter.Close();
            }

            // Append is 0, so without overWrite an existing file is still handed to the native
            // create call.
            archiveFile = ZipOpen(absoluteFileName, 0);
            if (archiveFile == IntPtr.Zero)
            {
                throw new IOException("The archive " + absoluteFileName + " could not be created.");
            }
        }
        /// <summary>
        /// closes an archive on the disk
        /// </summary>
        public void CloseArchive()
        {
            ZipClose(this.archiveFile, "");
        }
        /// <summary>
        /// adds a file with the given filename to the archive
        /// </summary>
        /// <param name="fileNameWithPath">the path to the file that you want to add</param>
        public void AddFileToArchive(string fileNameWithPath)
        {
            FileInfo finfo = new FileInfo(fileNameWithPath);
            String tFilePath = finfo.Name;
            Byte[] tFileData;
            using (FileStream tReader = finfo.OpenRead())
            {
                // Convert.ToInt32 throws OverflowException for files over Int32.MaxValue bytes,
                // because the whole file is buffered in one array.
                Int32 fileLength = Convert.ToInt32(tReader.Length);
                // ReadBytes reads until the buffer is full or the file ends.
                tFileData = new BinaryReader(tReader).ReadBytes(fileLength);
            }

            ZipFileInfo fileInfo = new ZipFileInfo();
            // Only the file name is stored, so two files with the same name from different folders
            // become duplicate entries. 8 selects deflate and 9 the highest compression level.
            ZipOpenNewFileInZip(archiveFile, tFilePath, ref fileInfo, IntPtr.Zero, 0, IntPtr.Zero, 0, "", 8, 9);
            // The entry is never closed with zipCloseFileInZip here; the next open or the archive
            // close has to finish it.
            zipWriteInFileInZip(this.archiveFile, tFileData, (uint)tFileData.Length);
        }
        #endregion

    }

}
/// \endcond
