// Stand-in of the app's back end: the SOAP 1.1 side. Each operation is read and written with the
// XmlSerializer mappings of the app's own client method (001 proxy), so both sides agree by
// construction, and answered by the service method of the same name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace Backend
{
    sealed class SoapEndpoint
    {
        const string EnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        sealed class Operation
        {
            public MethodInfo Method;
            public XmlSerializer Request;
            public XmlSerializer Response;
        }

        readonly object service;
        readonly Dictionary<string, Operation> operations = new Dictionary<string, Operation>();

        public SoapEndpoint(Type clientType, object service)
        {
            this.service = service;
            foreach (var method in clientType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                var soap = method.GetCustomAttribute<SoapDocumentMethodAttribute>();
                if (soap == null) continue;
                var importer = new XmlReflectionImporter();
                var input = method.GetParameters().Select(p => new XmlReflectionMember
                {
                    MemberName = p.Name, MemberType = p.ParameterType, XmlAttributes = new XmlAttributes(p)
                }).ToArray();
                var output = new[]
                {
                    new XmlReflectionMember
                    {
                        MemberName = method.Name + "Result", MemberType = method.ReturnType,
                        XmlAttributes = new XmlAttributes(method.ReturnTypeCustomAttributes)
                    }
                };
                var serializers = XmlSerializer.FromMappings(new XmlMapping[]
                {
                    importer.ImportMembersMapping(method.Name, soap.RequestNamespace, input, true),
                    importer.ImportMembersMapping(method.Name + "Response", soap.ResponseNamespace, output, true)
                });
                operations[method.Name] = new Operation
                {
                    Method = service.GetType().GetMethod(method.Name),
                    Request = serializers[0],
                    Response = serializers[1]
                };
            }
        }

        public void Serve(HttpListenerContext context)
        {
            var reader = XmlReader.Create(context.Request.InputStream);
            reader.ReadToFollowing("Body", EnvelopeNamespace);
            reader.Read();
            reader.MoveToContent();
            if (!operations.TryGetValue(reader.LocalName, out Operation operation))
            {
                Fault(context.Response, "Client", $"Operación desconocida: {reader.LocalName}");
                return;
            }
            object[] args = (object[])operation.Request.Deserialize(reader);
            object result;
            try
            {
                result = operation.Method.Invoke(service, args);
            }
            catch (TargetInvocationException e)
            {
                Fault(context.Response, e.InnerException is ServiceFault ? "Client" : "Server", e.InnerException.Message);
                return;
            }
            MarkSpecified(result);
            Envelope(context.Response, 200, writer => operation.Response.Serialize(writer, new[] { result }));
        }

        static void Fault(HttpListenerResponse response, string code, string message)
        {
            Envelope(response, 500, writer =>
            {
                writer.WriteStartElement("s", "Fault", EnvelopeNamespace);
                writer.WriteStartElement("faultcode");
                writer.WriteString("s:" + code);
                writer.WriteEndElement();
                writer.WriteElementString("faultstring", message);
                // SOAP 1.1: a fault about the body carries a detail element.
                writer.WriteElementString("detail", "");
                writer.WriteEndElement();
            });
        }

        static void Envelope(HttpListenerResponse response, int status, Action<XmlWriter> body)
        {
            var buffer = new MemoryStream();
            using (var writer = XmlWriter.Create(buffer, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("s", "Envelope", EnvelopeNamespace);
                writer.WriteStartElement("s", "Body", EnvelopeNamespace);
                body(writer);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            response.StatusCode = status;
            BackendServer.Write(response, "text/xml; charset=utf-8", buffer.ToArray());
        }

        /// <summary>
        /// The proxy types leave out a value whose xxxSpecified flag is false: every value the
        /// services answer is sent, so all flags are set (nested objects and arrays included).
        /// </summary>
        static void MarkSpecified(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive) return;
            if (value is IEnumerable items)
            {
                foreach (var item in items) MarkSpecified(item);
                return;
            }
            foreach (var property in value.GetType().GetProperties())
            {
                if (property.Name.EndsWith("Specified") && property.PropertyType == typeof(bool)) property.SetValue(value, true);
                else if (!property.PropertyType.IsValueType && property.GetIndexParameters().Length == 0) MarkSpecified(property.GetValue(value));
            }
        }
    }
}
