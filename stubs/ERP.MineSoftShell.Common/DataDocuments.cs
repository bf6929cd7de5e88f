// Stand-in for the host shell's scheme documents (another program), for this project's code to run.
using System.Collections.Generic;
using ERP.ProductLicensingServer.Messages;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// The named text documents saved with a scheme.
    /// </summary>
    public interface IDataProvider
    {
        /// <summary>
        /// Null when the scheme has no such document.
        /// </summary>
        string ReadDocument(string name);

        void WriteDocument(string name, string content);
    }

    /// <summary>
    /// A scheme's documents kept in memory.
    /// </summary>
    public class DataProvider : IDataProvider
    {
        private readonly Dictionary<string, string> _documents = new Dictionary<string, string>();

        public string ReadDocument(string name)
        {
            return _documents.TryGetValue(name, out var content) ? content : null;
        }

        public void WriteDocument(string name, string content)
        {
            _documents[name] = content;
        }
    }

    public interface ILoadHandler
    {
        void Load(IDataProvider dataProvider, bool mergeOption);
    }

    public interface ISaveHandler
    {
        void Save(IDataProvider dataProvider);
    }

    /// <summary>
    /// A module's data kept as one XML document of the scheme, named DocumentName, zipped when
    /// UseCompression. The XML string and zip come from MessageBodyBase.
    /// </summary>
    public abstract class DataDocumentService : MessageBodyBase
    {
        public abstract string DocumentName { get; }

        protected abstract bool UseCompression { get; }

        public abstract void ClearAll();

        /// <summary>
        /// Without mergeOption the data is cleared first. A scheme without the document leaves the
        /// data as it is; a malformed one is not read.
        /// </summary>
        public void Load(IDataProvider dataProvider, bool mergeOption)
        {
            if (!mergeOption)
                ClearAll();
            var content = dataProvider.ReadDocument(DocumentName);
            if (content == null)
                return;
            if (UseCompression)
                ReadXmlFromZip(content);
            else
                ReadXmlFromString(content);
        }

        public void Save(IDataProvider dataProvider)
        {
            dataProvider.WriteDocument(DocumentName, UseCompression ? WriteXmlToZip() : WriteXmlToString());
        }
    }
}
