// Stand-in for the Saxon-HE .NET API (Saxon.Api), which no package registry serves: only the members
// that 003's BilanConverter calls, handing the XSLT work to System.Xml.Xsl (XSLT 1.0, document() allowed).
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace Saxon.Api
{
    public class Processor
    {
        public XsltCompiler NewXsltCompiler() => new XsltCompiler();

        public Serializer NewSerializer(TextWriter writer) => new Serializer { Writer = writer };
    }

    public class XsltCompiler
    {
        public XsltExecutable Compile(TextReader stylesheet)
        {
            var transform = new XslCompiledTransform();
            using (var reader = XmlReader.Create(stylesheet))
                transform.Load(reader, new XsltSettings(true, false), new XmlUrlResolver());
            return new XsltExecutable { Transform = transform };
        }
    }

    public class XsltExecutable
    {
        internal XslCompiledTransform Transform;

        public XsltTransformer Load() => new XsltTransformer { Transform = Transform };
    }

    public class XsltTransformer
    {
        internal XslCompiledTransform Transform;
        private readonly XsltArgumentList arguments = new XsltArgumentList();
        private Stream input;
        private Uri baseUri;

        public void SetInputStream(Stream input, Uri baseUri)
        {
            this.input = input;
            this.baseUri = baseUri;
        }

        public void SetParameter(QName name, XdmAtomicValue value) => arguments.AddParam(name.LocalName, "", value.Value);

        /// <summary>
        /// Transforms the input into the serializer's writer, with the stylesheet's output method.
        /// </summary>
        public void Run(Serializer destination)
        {
            var settings = Transform.OutputSettings.Clone();
            settings.Indent = destination.Indent;
            using (var reader = XmlReader.Create(input, null, baseUri.AbsoluteUri))
            using (var writer = XmlWriter.Create(destination.Writer, settings))
                Transform.Transform(reader, arguments, writer, new XmlUrlResolver());
        }
    }

    public class QName
    {
        public string LocalName { get; }

        public QName(string localName) => LocalName = localName;
    }

    public class XdmAtomicValue
    {
        public string Value { get; }

        public XdmAtomicValue(string value) => Value = value;
    }

    public class Serializer
    {
        public static readonly QName INDENT = new QName("indent");
        internal TextWriter Writer;
        internal bool Indent;

        /// <summary>
        /// Only the indent property is honoured here and every other property is ignored, unlike
        /// Saxon's serializer, which applies each serialization property it is given.
        /// </summary>
        public void SetOutputProperty(QName name, string value)
        {
            if (name.LocalName == INDENT.LocalName)
                Indent = value == "yes";
        }
    }
}
