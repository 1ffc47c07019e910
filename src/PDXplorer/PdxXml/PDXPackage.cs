/*
 * Represents a PDX package on disk: a zip that holds pdx.xml plus attachment files. Create
 * extracts an existing package into a fresh temp folder, records the extracted pdx.xml path and
 * the attachments, and parses pdx.xml into a PDXXmlFile. CreateNew parses a given XML file and
 * only sets up an empty temp folder. Save then rebuilds pdx.xml inside PDXDirectory and zips it
 * with the attachments into the target package. PDXDirectory is shared state: Save expects a
 * pdx.xml to exist there, and the class forms its paths by appending a file name to it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

using PDXplorer.DataAccess.XmlReader;
using PDXplorer.ZlibUtility;
using SharpZipLibWrapper;

namespace PDXplorer.PdxXml
{
	public class PDXPackage
	{
		private string			absolutePDXPackageFileName;
		private string			absolutePDXXmlFileName;
		private PDXFileAttachments		attachments;
		/// <summary>
		/// Temp folder for this package. Its path is built ending in a backslash, so pdxDirectory +
		/// "pdx.xml" names a file inside it.
		/// </summary>
		private string			pdxDirectory;
		private string			partialPDXXmlFile = "";
		private PDXXmlFile		pdxXmlFile;

        private PDXPackage ()
		{
			attachments	= new PDXFileAttachments ();
		}
			
		/// <summary>
		/// Extraction must come before SetPDXXmlFile, because the pdx.xml path it parses is read
		/// from the static SharpZipLibUtil.AbsolutePathOfPdxXmlFile right after ExtractPDX returns.
		/// The attachment list is read from SharpZipLibUtil at the same point. The elapsed time of
		/// the whole call is written to Trace.
		/// </summary>
		public static PDXPackage Create(string absolutePDXPackageFileName)
		{
            DateTime startTime = DateTime.Now; 
            
			PDXPackage	pdxPackage	= new PDXPackage ();
            
            // Create unique temp PDX folder to unzip into
			Guid guid							= Guid.NewGuid ();
			// A new GUID under %temp% gives each package its own folder. The trailing backslash
			// lets later code append file names directly.
			DirectoryInfo tempDirectory			= new DirectoryInfo (Environment.ExpandEnvironmentVariables ("%temp%") + "\\" + guid + "\\");
			tempDirectory.Create ();
			pdxPackage.PDXDirectory				= tempDirectory.FullName;
			pdxPackage.absolutePDXPackageFileName	= absolutePDXPackageFileName;
            
            // Do dll unzip
            SharpZipLibUtil.ExtractPDX(absolutePDXPackageFileName, null, pdxPackage.PDXDirectory);
            pdxPackage.absolutePDXXmlFileName			= SharpZipLibUtil.AbsolutePathOfPdxXmlFile;
            pdxPackage.SetAttachments(SharpZipLibUtil.PdxPackageAttachments);
            
            pdxPackage.SetPDXXmlFile();

            DateTime endTime = DateTime.Now;
            TimeSpan timeSpan = endTime - startTime;
            Trace.WriteLine("PDXPackage.Create " + timeSpan.TotalSeconds  );
            
			return pdxPackage;
		}


        /// <summary>
        /// Copies the paths into the attachments collection in list order; an empty list leaves the
        /// collection empty. Save later zips the files by exactly these paths.
        /// </summary>
        private void SetAttachments(List<string> list)
        {
            // add attachments
            int count = list.Count;
            for (int index = 0; index < count; ++index)
            {
                string fileName = list[index];
                this.attachments.Add(fileName);
            }
        }

        /// <summary>
        /// Unlike Create, this extracts nothing. It parses the given XML file directly and leaves
        /// PDXDirectory as an empty new temp folder with no attachments.
        /// </summary>
        public static PDXPackage CreateNew(string ipc257xStandardFilePath)
		{
            PDXPackage pdxPackage = new PDXPackage();
            pdxPackage.absolutePDXXmlFileName	= ipc257xStandardFilePath;
               

			// create temp folder
            Guid guid					= Guid.NewGuid ();
			string tempPath				= System.Environment.ExpandEnvironmentVariables ("%temp%") + "\\" + guid + "\\";
            
            DirectoryInfo tempDirectory	= new DirectoryInfo (tempPath);
			tempDirectory.Create ();
			pdxPackage.PDXDirectory		= tempDirectory.FullName;

            pdxPackage.SetPDXXmlFile ();


			return pdxPackage;
		}
			
		public PDXXmlFile PDXXmlFile 
		{
			get	{ return this.pdxXmlFile; }
		}

		public string PDXDirectory
		{
			get	{ return this.pdxDirectory; }
			set	{ this.pdxDirectory = value; }
		}

		public PDXFileAttachments PDXFileAttachments
		{
			get	{ return this.attachments; }
		}

		public string PartialPDXXmlFile
		{
			get	{ return this.partialPDXXmlFile; }
            set { partialPDXXmlFile = value; }
		}
			
		/// <summary>
		/// Order matters: CreateCompleteXml first rewrites pdx.xml in PDXDirectory, and the zip
		/// step then reads that rewritten file. The standard file supplies only the DOCTYPE
		/// internal subset.
		/// </summary>
		public void Save(string absolutePackageName, string ipc257xStandardFilePath)
		{
			// Create a complete xml file with combination of "DocumentType Definition" + "Partial Pdx.Xml file".
			this.CreateCompleteXml (ipc257xStandardFilePath);
				
			this.ZipXmlFileAndAttachments (absolutePackageName);
				
		}

        private XmlProcessingInstruction processingInstruction;
        public XmlProcessingInstruction ProcessingInstruction
        {
            get { return processingInstruction; }
            set { processingInstruction = value; }
        }

        /// <summary>
        /// Parses the file at absolutePDXXmlFileName, so that field must be set first. It then
        /// copies the parsed file's processing instruction to this package.
        /// </summary>
        private void SetPDXXmlFile()
		{
            pdxXmlFile = PDXXmlFile.Create(this.absolutePDXXmlFileName);
            this.ProcessingInstruction = pdxXmlFile.ProcessingInstruction;
		}

		/// <summary>
		/// Builds, in this order, the XML declaration, a DOCTYPE named ProductDataeXchangePackage
		/// with its internal subset taken from the standard file, the pdx_version and generated_by
		/// processing instructions, and finally a deep copy of the existing pdx.xml root element.
		/// The result overwrites the same pdx.xml it was read from. This works because
		/// ImportNodeFromPartialXmlFile has already closed its stream when the save happens.
		/// </summary>
		private void CreateCompleteXml(string ipc257xStandardFilePath)
		{
			XmlDocument	xmlDoc		= new XmlDocument ();
			
			// Set XMLDeclaration
			XmlDeclaration xmldecl;
			xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
			xmlDoc.AppendChild (xmldecl);
			
			// Set DOCTYPE
			string pdxDocTypeDef = this.GetPDXDocumentTypeDefinition  (ipc257xStandardFilePath);
			XmlDocumentType xmlDocType = xmlDoc.CreateDocumentType ("ProductDataeXchangePackage", null, null, pdxDocTypeDef);
                
			xmlDoc.AppendChild (xmlDocType);
			
			// Set PI for pdx version
			XmlProcessingInstruction pdxVersionPI = xmlDoc.CreateProcessingInstruction ("pdx_version", "1.0");
			xmlDoc.AppendChild (pdxVersionPI);
			
			// Set PI for generated by
			System.Reflection.Assembly	version	= System.Reflection.Assembly.GetEntryAssembly();
			string assembly					= version.GetName().Version.Major
													+ "." +  version.GetName().Version.Minor
													+ "/" +  version.GetName().Version.Build;
			XmlProcessingInstruction generatedBy	= xmlDoc.CreateProcessingInstruction ("generated_by", "Contoso Labs/PDXplorer/" + assembly);
			xmlDoc.AppendChild (generatedBy);
			
			// Extract <ProductDataeXchangePackage> from the pdx.xml in the pdx directory.
			XmlElement xmlElement		= ImportNodeFromPartialXmlFile ();
			
			// Import Node of <ProductDataeXchangePackage> into the new document
			XmlNode	importNode			= xmlDoc.ImportNode (xmlElement, true);
			xmlDoc.AppendChild (importNode);

			// Save the document to a file.
			try	
			{
				xmlDoc.Save (pdxDirectory + "pdx.xml");
			}
			catch (XmlException)
			{
				// The package is not zipped from a pdx.xml that failed to be written.
				throw;
			}
		}

		/// <summary>
		/// Loads the standard file with no XmlResolver, so no external DTD is fetched, and returns
		/// only its internal DOCTYPE subset as text. The file is opened read-only with shared read
		/// access.
		/// </summary>
		private string GetPDXDocumentTypeDefinition (string ipc257xStandardFilePath)
		{
			// Open the "ipc2576.xml"
			using (FileStream	pdxDTDFileStream	= new FileStream (ipc257xStandardFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				// Convert it into DocumentType Definition
				XmlDocument	xmlDoc				= new XmlDocument ();
				xmlDoc.XmlResolver				= null;
				xmlDoc.Load (pdxDTDFileStream);

				XmlDocumentType xmlDocType	= xmlDoc.DocumentType;
				string pdxDocTypeDef		= xmlDocType.InternalSubset;
				pdxDTDFileStream.Close ();
				
				return pdxDocTypeDef;
			}
		}

		/// <summary>
		/// Returns the root element of the pdx.xml currently in PDXDirectory. The caller
		/// deep-imports it into its own document, because a node from one XmlDocument cannot be
		/// appended to another.
		/// </summary>
		private XmlElement ImportNodeFromPartialXmlFile()
		{
			// Open the "pdx.xml" in the pdx directory
			using (FileStream	pdxXMLFileStream	= new FileStream (pdxDirectory + "pdx.xml", FileMode.Open))
			{
				XmlDocument	xmlDoc				= new XmlDocument ();
				xmlDoc.XmlResolver				= null;
				xmlDoc.Load (pdxXMLFileStream);

				XmlElement xmlElement			= xmlDoc.DocumentElement;
			
				pdxXMLFileStream.Close ();
				
				return xmlElement;
			}
		}
			
		/// <summary>
		/// Creates the archive at absolutePackageName, adds pdx.xml first, then adds each
		/// attachment in collection order. The finally block closes the archive even when adding a
		/// file throws.
		/// </summary>
		private void ZipXmlFileAndAttachments(string absolutePackageName)
		{
			ZlibZipper	zlibZipper			= new ZlibZipper ();
			zlibZipper.CreateArchive (absolutePackageName, true);

			try
			{
				zlibZipper.AddFileToArchive (pdxDirectory + "pdx.xml");
				int fileCount			= this.attachments.Count;
			
				for (int i = 0; i < fileCount; ++ i)
				{
					string attachmentFile = this.attachments [i];
					zlibZipper.AddFileToArchive (attachmentFile);
				}
			}
			finally
			{
				zlibZipper.CloseArchive ();
			}
		}
	}
}
