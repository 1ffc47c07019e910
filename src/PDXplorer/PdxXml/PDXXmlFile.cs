/*
 * Parses one pdx.xml file into its DTD model and its instance tree. Create builds a single
 * PDXXmlReader for the file and passes that same reader first to PDXXmlDtd.Create and then to
 * PDXXmlInstance.Create. Each step is timed to Trace. Finally Create copies the reader's
 * processing instruction.
 */
using System;
using System.Diagnostics;
using System.Xml;

using PDXplorer.DataAccess.XmlReader;

namespace PDXplorer.PdxXml
{
	public class PDXXmlFile
	{
		private PDXXmlDtd		pdxXmlDtd;
		private PDXXmlInstance	pdxXmlInstance;

        private PDXXmlFile ()
        {
        }

        /// <summary>
        /// Both parts are built from the same reader instance, so they describe the same parsed
        /// file. An exception in any step propagates, and no PDXXmlFile is returned.
        /// </summary>
        public static PDXXmlFile Create(string absolutePDXXmlFileName)
		{
			PDXXmlFile			pdxXmlFile				= new PDXXmlFile ();
		
            DateTime startTime= DateTime.Now;
			PDXXmlReader		pdxXmlReader			= PDXXmlReader.Create (absolutePDXXmlFileName);
            DateTime endTime = DateTime.Now;
            TimeSpan timeSpan = endTime - startTime;
            Trace.WriteLine("PDXXmlReader.Create " + timeSpan.TotalSeconds  );

            startTime = DateTime.Now;
            pdxXmlFile.SetPDXXmlDtd			(pdxXmlReader); 
            endTime = DateTime.Now;
            timeSpan = endTime - startTime;
            Trace.WriteLine("pdxXmlFile.SetPDXXmlDtd(pdxXmlReader) " + timeSpan.TotalSeconds  );
		
            startTime = DateTime.Now;
            pdxXmlFile.SetPDXXmlInstance		(pdxXmlReader);
            endTime = DateTime.Now;
            timeSpan = endTime - startTime;
            Trace.WriteLine("pdxXmlFile.SetPDXXmlInstance(pdxXmlReader) " + timeSpan.TotalSeconds  );
            
            pdxXmlFile.ProcessingInstruction = pdxXmlReader.processingInstruction;
			
			return pdxXmlFile;
		}

		public PDXXmlDtd PDXXmlDtd
		{
			get	{ return this.pdxXmlDtd;}
		}

		public PDXXmlInstance PDXXmlInstance
		{
			get	{ return this.pdxXmlInstance; }
		}
		
        private void SetPDXXmlDtd(PDXXmlReader pdxXmlReader)
		{
			this.pdxXmlDtd					= PDXplorer.PdxXml.PDXXmlDtd.Create (pdxXmlReader);
		}
		
        private void SetPDXXmlInstance(PDXXmlReader pdxXmlReader)
		{
			this.pdxXmlInstance				= PDXplorer.PdxXml.PDXXmlInstance.Create (pdxXmlReader);
		}

        /// <summary>
        /// Set only by Create, from the reader's processingInstruction field; PDXPackage copies it
        /// into its own property.
        /// </summary>
        public XmlProcessingInstruction ProcessingInstruction { get; set; }
    }
}
