/*
 * Extracts the entries of a zip archive into the folder set by PDXDirectory, using the native
 * minizip exports, and records the names it handled. ZlibUnzip walks the entries in order and
 * reads each whole entry into memory. Entries with contained names are written under pdxDirectory.
 * Entries with empty, rooted or ".." names are read but not written. Both lists are rebuilt on
 * each ZlibUnzip call, and the lookup and count methods read them afterwards.
 */
namespace PDXplorer.ZlibUtility
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;

  /// <summary>
  /// A typed list of attachment paths built on CollectionBase; the indexer casts each stored object
  /// back to String.
  /// </summary>
  public class Attachments : System.Collections.CollectionBase
  {	
    public int Count
    {
      get
      {
        return List.Count;
      }
    }

    public String this[int index]
    {
      get
      {
        return (String) List[index];
      }
    }

    public void Add (String attachmentFileName)
    {
      this.List.Add(attachmentFileName);
    }
  }

  /// <summary>
  /// Holds entry names exactly as stored in the archive, without the pdxDirectory prefix.
  /// </summary>
  public class UnzippedFiles : System.Collections.CollectionBase
  {	
    public int Count
    {
      get
      {
        return List.Count;
      }
    }

    public String this[int index]
    {
      get
      {
        return (String) List[index];
      }
    }

    public void Add (String unzippedFileName)
    {
      this.List.Add(unzippedFileName);
    }
  }

  /// <summary>
  /// The two list fields stay null until ZlibUnzip runs, so the lookup and count members need a
  /// prior ZlibUnzip call.
  /// </summary>
  public class ZlibUnzipper
  {		
    private Attachments attachments;
    private UnzippedFiles unzippedFiles;

    public struct UnzipDateTime
    {
      public UInt32 second;
      public UInt32 minute;
      public UInt32 hour;
      public UInt32 day;
      public UInt32 month;
      public UInt32 year;
    }

    /// <summary>
    /// unzGetCurrentFileInfo fills this struct through its ref parameter. Its field order must stay
    /// as declared, or the native values land in the wrong fields.
    /// </summary>
    public struct UnzipFileInfo 
    {
      public UInt32 version;
      public UInt32 versionNeeded;
      public UInt32 flag;
      public UInt32 compressionMethod;
      public UInt32 dosDate;
      public UInt32 crc;
      public UInt32 compressedSize;
      public UInt32 uncompressedSize;
      public UInt32 fileNameSize;
      public UInt32 extraFieldSize;
      public UInt32 commentSize;
      public UInt32 diskNumberStart;
      public UInt32 internalFileAttributes;
      public UInt32 externalFileAttributes;
      public UnzipDateTime dateTime;
    }

    /// <summary>
    /// Return codes follow minizip: 0 means success and -100 means there is no further entry.
    /// </summary>
    [DllImport("zlib.dll")]	
    private static extern int unzStringFileNameCompare(string fileName1, string fileName2, int caseSensitivity);

    [DllImport("zlib.dll")]
    private static extern IntPtr unzOpen(String path);
	
    [DllImport("zlib.dll")]	
    private static extern int unzClose(IntPtr filePointer);
	
    [DllImport("zlib.dll")]
    private static extern int unzGoToFirstFile(IntPtr filePointer);

    [DllImport("zlib.dll")]
    private static extern int unzOpenCurrentFile(IntPtr filePointer);
		
    [DllImport("zlib.dll")]
    private static extern int unzReadCurrentFile(IntPtr filePointer, byte[] buffer, UInt32 length);
    
    [DllImport("zlib.dll")]
    private static extern int unzCloseCurrentFile(IntPtr filePointer);
    
		[DllImport("zlib.dll")]
    private static extern int unzGoToNextFile(IntPtr filePointer);
		
    [DllImport("zlib.dll")]
    private static extern int unzGetCurrentFileInfo(IntPtr filePointer, ref UnzipFileInfo fileInfo, System.Text.StringBuilder fileName, UInt32 fileNameSize, IntPtr extraField, UInt32 extraFieldSize, IntPtr comment, UInt32 commentSize);

    /// <summary>
    /// Entry names are appended by plain concatenation, so the prefix needs a trailing separator.
    /// With "C:\pdx\" and "a.txt" the result is "C:\pdx\a.txt", but with "C:\pdx" it is
    /// "C:\pdxa.txt".
    /// </summary>
    private String pdxDirectory = "";

    private ZlibUnzipper()
    {
    }

    public static ZlibUnzipper Create()
    {
      return new ZlibUnzipper();
    }

    private int FileNameCompare(String fileName1, String fileName2)
    {
      return unzStringFileNameCompare(fileName1, fileName2, 0);
    }

    private IntPtr OpenZipFile(String path)
    {
      return unzOpen(path);
    }

    private int CloseZipFile(IntPtr filePointer)
    {
      return unzClose(filePointer);
    }

    private int GoToFirstFile(IntPtr filePointer)
    {
      return unzGoToFirstFile(filePointer);
    }
		
    private int OpenCurrentFile(IntPtr filePointer)
    {
      return unzOpenCurrentFile(filePointer);
    }
		
    private int ReadCurrentFile(IntPtr filePointer, byte[] buffer, UInt32 length)
    {
      return unzReadCurrentFile(filePointer, buffer, length);
    }
		
    private int CloseCurrentFile(IntPtr filePointer)
    {
      return unzCloseCurrentFile(filePointer);
    }

    private int GoToNextFile(IntPtr filePointer)
    {
      return unzGoToNextFile(filePointer);
    }
		
    /// <summary>
    /// Reads the current entry's name into a 1000-character buffer and takes its uncompressed size
    /// from the filled struct. Null pointers are passed for the extra-field and comment buffers.
    /// </summary>
    private int GetCurrentFileInformation(IntPtr filePointer, ref String fileName, ref UInt32 uncompressedSize)
    {
      UnzipFileInfo unzipFileInfo = new UnzipFileInfo();
      System.Text.StringBuilder unzipFileName = new System.Text.StringBuilder(1000);
      UInt32 fileNameSize = 1000;
      UInt32 extraFieldSize = 100;
      UInt32 commentSize = 100;

      int retVal = unzGetCurrentFileInfo(filePointer, ref unzipFileInfo, unzipFileName, fileNameSize, new IntPtr(), extraFieldSize, new IntPtr(), commentSize);
      String fileNameValue = unzipFileName.ToString();
      fileName = fileNameValue;
      UInt32 unCompressedSizeValue = unzipFileInfo.uncompressedSize;
      uncompressedSize = unCompressedSizeValue;
      return retVal;
    }

    public Attachments Attachments
    {
      get
      {
        return attachments;
      }
    }

    /// <summary>
    /// Set this before calling ZlibUnzip, because every output path is built from it.
    /// </summary>
    public String PDXDirectory
    {
      set
      {
        pdxDirectory = value;
      }
    }

    /// <summary>
    /// Returns 0 when the archive has been fully walked and closed, and otherwise the first failing
    /// native code. The handles are closed before any return. A file-write exception is rethrown
    /// after the same cleanup.
    /// </summary>
    public int ZlibUnzip(String fileName)
    {
            DateTime start = DateTime.Now;
      attachments = new Attachments();
      unzippedFiles = new UnzippedFiles();

      IntPtr filePointer = unzOpen(fileName);
      int retVal = unzGoToFirstFile(filePointer);
      if (retVal != 0)
      {
        unzClose(filePointer);
        return retVal;
      }

      while (retVal != -100)
      {
        retVal = unzOpenCurrentFile(filePointer);
        if (retVal != 0)
        {
          unzClose(filePointer);
          return retVal;
        }

        UInt32 uncompressedSize = 0;
        String entryFileName = "";

        // we can only read file when we have the size
        UnzipFileInfo unzipFileInfo = new UnzipFileInfo();
        System.Text.StringBuilder unzipFileName = new System.Text.StringBuilder(1000);
        UInt32 fileNameSize = 1000;
        UInt32 extraFieldSize = 0;
        UInt32 commentSize = 0;

        // The info call comes before the read because the read buffer is sized from
        // uncompressedSize. Extra field and comment are not requested: they get zero sizes and
        // null pointers.
        retVal = unzGetCurrentFileInfo(filePointer, ref unzipFileInfo, unzipFileName, fileNameSize, new IntPtr(), extraFieldSize, new IntPtr(), commentSize);
        entryFileName = unzipFileName.ToString();
        uncompressedSize = unzipFileInfo.uncompressedSize;

        if (retVal != 0)
        {
          unzCloseCurrentFile(filePointer);
          unzClose(filePointer);
          return retVal;
        }

        bool entryNameContained = IsContainedEntryName(entryFileName);

        if (!entryNameContained)
        {
          // entries that would leave the PDX directory are not extracted
        }
        else if (entryFileName.Equals("pdx.xml") == true)
        {
          unzippedFiles.Add(entryFileName);
        }
        else // its an attachment
        {
          attachments.Add(pdxDirectory + entryFileName);
          unzippedFiles.Add(entryFileName);
        }

        // The whole entry is read in one call into a buffer of its uncompressed size. A zero-size
        // entry gives an empty buffer and an empty file. The read returns a byte count, so only a
        // negative result counts as failure.
        byte[] buffer = new byte[uncompressedSize];
        retVal = unzReadCurrentFile(filePointer, buffer, uncompressedSize);
        if (retVal < 0)
        {
          unzCloseCurrentFile(filePointer);
          unzClose(filePointer);
          return retVal;
        }

        if (entryNameContained)
        {
          // A folder is created for an entry inside a subfolder and for a directory entry alike.
          Directory.CreateDirectory(Path.GetDirectoryName(pdxDirectory + entryFileName));
          // Names ending in "/" are directory entries: the line above already made their folder,
          // and no file is written for them.
          if (!entryFileName.EndsWith("/"))
          {
            try
            {
              using (FileStream fileStream = File.Create(pdxDirectory + entryFileName))
              {
                fileStream.Write(buffer, 0, buffer.Length);
              }
            }
            catch
            {
              unzCloseCurrentFile(filePointer);
              unzClose(filePointer);
              throw;
            }
          }
        }

        // A nonzero close result aborts the walk, although this entry's file has already been
        // written.
        retVal = unzCloseCurrentFile(filePointer);
        if (retVal != 0)
        {
          unzClose(filePointer);
          return retVal;
        }

        retVal = unzGoToNextFile(filePointer);
        // -100 here is the normal end after the last entry, and the while condition then stops the
        // loop.
        if (retVal != 0 && retVal != -100)
        {
          unzCloseCurrentFile(filePointer);
          unzClose(filePointer);
          return retVal;
        }
      }

      retVal = unzClose(filePointer);
            DateTime end = DateTime.Now;
            TimeSpan duration = end.Subtract(start);
            // Writes the elapsed wall time in seconds to the Trace listeners.
            System.Diagnostics.Trace.WriteLine("ZlibUnzip " + duration.TotalSeconds);
      return retVal;
    }

    /// <summary>
    /// Accepts a name only if it is non-empty, not rooted and has no ".." segment between either
    /// kind of slash. "docs/a.txt" passes, while "docs/../x" and "\x" fail.
    /// </summary>
    private static bool IsContainedEntryName(String entryName)
    {
      if (String.IsNullOrEmpty(entryName) || Path.IsPathRooted(entryName))
      {
        return false;
      }
      foreach (String segment in entryName.Split('/', '\\'))
      {
        if (segment == "..")
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Returns pdxDirectory, a backslash and fileName when fileName exactly matches a recorded
    /// entry name, case included, and an empty string otherwise. For example, "C:\pdx" with
    /// "pdx.xml" gives "C:\pdx\pdx.xml".
    /// </summary>
    public String GetAbsolutePathOfFile(String fileName)
    {
      String filePath = "";

      foreach (String file in unzippedFiles)
      {
        if(file.Equals(fileName))
        {
          filePath = pdxDirectory + "\\" + fileName;
        }
      }

      return filePath;
    }

    public int CountOfAttachments()
    {
      return attachments.Count;
    }

    public int CountOfFiles()
    {
      return unzippedFiles.Count;
    }

    /// <summary>
    /// Stored attachments already carry the pdxDirectory prefix, and this method puts the working
    /// directory and a backslash in front of them.
    /// </summary>
    public String GetAttachedFile(int fileIndex)
    {
      String file = attachments[fileIndex];
      return System.Environment.CurrentDirectory + "\\" + file;
    }

    /// <summary>
    /// Creates each folder prefix that ends in a backslash, from left to right, and returns true
    /// whenever it finishes. For "a\b\c" it creates "a\" and then "a\b\". The final "c" has no
    /// trailing backslash and is not created, and a path with no backslash creates nothing.
    /// </summary>
    public bool createDirectory(String path)
    {
      // pos is one past the backslash, so it becomes 0 when none is found, and that stops the
      // loop.
      int pos = path.IndexOf("\\", 0, path.Length) + 1;

      String dirPath = path.Substring(0, pos);

      String remaining = path.Remove(0, pos);

      while (pos != 0)  // Stop if there are no more slashes
      {
        DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
        if (dirInfo.Exists == false) // Check to see if it exists
        {                             
          dirInfo.Create();
        }

        pos = remaining.IndexOf("\\", 0, remaining.Length) + 1;

        dirPath += remaining.Substring(0, pos);

        remaining = path.Remove(0, dirPath.Length);
      }

      return true;
    }
  }
}
