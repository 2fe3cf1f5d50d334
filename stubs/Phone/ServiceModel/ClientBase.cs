// Stand-in of Silverlight's System.ServiceModel client: reads the endpoint of the contract's
// ConfigurationName from ServiceReferences.ClientConfig beside the app, and speaks SOAP 1.1 over HTTP
// with DataContractSerializer through the InvokeAsync and ChannelBase calls a generated client makes.
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;

namespace System.ServiceModel
{
    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ServiceContractAttribute : Attribute
    {
        public string ConfigurationName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class OperationContractAttribute : Attribute
    {
        public bool AsyncPattern { get; set; }
        public string Action { get; set; }
        public string ReplyAction { get; set; }
    }

    public class CommunicationException : Exception
    {
        public CommunicationException(string message) : base(message) { }
    }

    public class EndpointAddress
    {
        public EndpointAddress(string uri) { Uri = new Uri(uri); }
        public Uri Uri { get; }
    }

    public interface ICommunicationObject
    {
        IAsyncResult BeginOpen(AsyncCallback callback, object state);
        void EndOpen(IAsyncResult result);
        IAsyncResult BeginClose(AsyncCallback callback, object state);
        void EndClose(IAsyncResult result);
    }

    public interface IClientChannel
    {
        T GetProperty<T>() where T : class;
    }

    public abstract class ClientBase<TChannel> : ICommunicationObject where TChannel : class
    {
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Tempuri = "http://tempuri.org/";
        private readonly Uri _address;
        private TChannel _channel;

        protected ClientBase() : this((string)null) { }
        protected ClientBase(string endpointConfigurationName) { _address = ConfiguredAddress(endpointConfigurationName); }
        protected ClientBase(string endpointConfigurationName, string remoteAddress) { _address = new Uri(remoteAddress); }
        protected ClientBase(string endpointConfigurationName, EndpointAddress remoteAddress) { _address = remoteAddress.Uri; }
        /// <summary>
        /// The binding is ignored; calls always go as SOAP 1.1 over plain HTTP, unlike WCF, which
        /// sends them as the binding says.
        /// </summary>
        protected ClientBase(Channels.Binding binding, EndpointAddress remoteAddress) { _address = remoteAddress.Uri; }

        protected TChannel Channel { get { return _channel ?? (_channel = CreateChannel()); } }
        public IClientChannel InnerChannel { get { return (IClientChannel)Channel; } }
        /// <summary>
        /// A client that does not override this gets NotSupportedException on first use of Channel,
        /// unlike WCF, which builds the channel itself.
        /// </summary>
        protected virtual TChannel CreateChannel() { throw new NotSupportedException(); }

        /// <summary>The endpoint named so, else the one whose contract is the interface's ConfigurationName.</summary>
        private static Uri ConfiguredAddress(string endpointName)
        {
            string contract = typeof(TChannel).GetCustomAttribute<ServiceContractAttribute>().ConfigurationName;
            string config = Path.Combine(Path.GetDirectoryName(typeof(TChannel).Assembly.Location), "ServiceReferences.ClientConfig");
            XElement endpoint = XDocument.Load(config).Descendants("endpoint")
                .First(e => endpointName != null ? (string)e.Attribute("name") == endpointName : (string)e.Attribute("contract") == contract);
            return new Uri((string)endpoint.Attribute("address"));
        }

        protected delegate IAsyncResult BeginOperationDelegate(object[] inValues, AsyncCallback asyncCallback, object state);
        protected delegate object[] EndOperationDelegate(IAsyncResult result);

        protected class InvokeAsyncCompletedEventArgs : AsyncCompletedEventArgs
        {
            internal InvokeAsyncCompletedEventArgs(object[] results, Exception error, bool cancelled, object userState)
                : base(error, cancelled, userState) { Results = results; }
            public object[] Results { get; }
        }

        /// <summary>Begins the call; its completion is posted to the caller's context.</summary>
        protected void InvokeAsync(BeginOperationDelegate beginOperationDelegate, object[] inValues, EndOperationDelegate endOperationDelegate, SendOrPostCallback operationCompletedCallback, object userState)
        {
            AsyncOperation operation = AsyncOperationManager.CreateOperation(userState);
            beginOperationDelegate(inValues, result =>
            {
                object[] results = null;
                Exception error = null;
                try { results = endOperationDelegate(result); } catch (Exception x) { error = x; }
                operation.PostOperationCompleted(operationCompletedCallback, new InvokeAsyncCompletedEventArgs(results, error, false, userState));
            }, userState);
        }

        /// <summary>
        /// Opening and closing do no work and complete at once, unlike WCF, where they open and
        /// close the channel.
        /// </summary>
        IAsyncResult ICommunicationObject.BeginOpen(AsyncCallback callback, object state) { return Done(callback, state, null); }
        void ICommunicationObject.EndOpen(IAsyncResult result) { }
        IAsyncResult ICommunicationObject.BeginClose(AsyncCallback callback, object state) { return Done(callback, state, null); }
        void ICommunicationObject.EndClose(IAsyncResult result) { }

        private static IAsyncResult Done(AsyncCallback callback, object state, Task<object> work)
        {
            var done = new TaskCompletionSource<object>(state);
            (work ?? Task.FromResult<object>(null)).ContinueWith(t =>
            {
                if (t.IsFaulted) done.SetException(t.Exception.InnerException); else done.SetResult(t.Result);
                callback?.Invoke(done.Task);
            });
            return done.Task;
        }

        /// <summary>One SOAP 1.1 call: the arguments wrapped in the operation's element, the reply's
        /// Result element read back as the End method's type.</summary>
        private async Task<object> Call(string operation, object[] args)
        {
            MethodInfo begin = typeof(TChannel).GetMethod("Begin" + operation);
            Type returnType = typeof(TChannel).GetMethod("End" + operation).ReturnType;
            var body = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(body, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("s", "Envelope", Soap);
                writer.WriteStartElement("Body", Soap);
                // The operation and its arguments are always written in the tempuri.org namespace,
                // whatever namespace the contract declares, unlike WCF, which uses the contract's
                // own namespace.
                writer.WriteStartElement(operation, Tempuri);
                ParameterInfo[] parameters = begin.GetParameters();
                for (int i = 0; i < args.Length; i++)
                {
                    new DataContractSerializer(parameters[i].ParameterType, parameters[i].Name, Tempuri).WriteObject(writer, args[i]);
                }
                writer.WriteEndDocument();
            }
            var content = new ByteArrayContent(body.ToArray());
            content.Headers.TryAddWithoutValidation("Content-Type", "text/xml; charset=utf-8");
            content.Headers.Add("SOAPAction", "\"" + begin.GetCustomAttribute<OperationContractAttribute>().Action + "\"");
            using (var client = new HttpClient())
            {
                HttpResponseMessage response = await client.PostAsync(_address, content);
                string text = await response.Content.ReadAsStringAsync();
                XElement reply = null;
                try { reply = XDocument.Parse(text).Root.Element(XName.Get("Body", Soap)).Elements().First(); } catch (Exception) { }
                if (reply == null || reply.Name == XName.Get("Fault", Soap) || response.StatusCode != HttpStatusCode.OK)
                {
                    throw new CommunicationException("The remote server returned an error: " + (string)reply?.Element("faultstring") + " (" + (int)response.StatusCode + ")");
                }
                using (XmlReader reader = reply.Elements().First().CreateReader())
                {
                    return new DataContractSerializer(returnType, operation + "Result", Tempuri).ReadObject(reader);
                }
            }
        }

        protected class ChannelBase<T> : IClientChannel where T : class
        {
            private readonly ClientBase<T> _client;
            protected ChannelBase(ClientBase<T> client) { _client = client; }

            /// <summary>
            /// Always null for every property type, so no IHttpCookieContainerManager is ever
            /// given, unlike WCF channels, which return one when the binding enables cookies.
            /// </summary>
            public TProperty GetProperty<TProperty>() where TProperty : class { return null; }

            protected IAsyncResult BeginInvoke(string methodName, object[] args, AsyncCallback callback, object state)
            {
                return Done(callback, state, _client.Call(methodName, args));
            }

            protected object EndInvoke(string methodName, object[] args, IAsyncResult result)
            {
                return ((Task<object>)result).GetAwaiter().GetResult();
            }
        }
    }
}

namespace System.ServiceModel.Channels
{
    public abstract class Binding { }

    public interface IHttpCookieContainerManager
    {
        CookieContainer CookieContainer { get; set; }
    }
}
