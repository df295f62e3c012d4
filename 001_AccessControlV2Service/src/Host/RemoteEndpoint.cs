/*
 * Adds the caller's IP address and port to each incoming request of a service host when the
 * transport left them out. ApplyDispatchBehavior registers this one instance as a message
 * inspector on every endpoint of every channel dispatcher. AfterReceiveRequest follows private
 * fields from the request channel down to the session's TcpClient, then attaches a
 * RemoteEndpointMessageProperty built from its socket's remote endpoint. The remaining interface
 * methods do nothing.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace AccessControl_V2_Service
{
    /// <summary>
    /// Host part: Mono's net.tcp transport does not put the caller's address (RemoteEndpointMessageProperty) on the
    /// incoming messages as IIS does, and Get_IP_Host reads it; this adds it from the session's socket (added by Program).
    /// </summary>
    public class RemoteEndpointBehavior : IServiceBehavior, IDispatchMessageInspector
    {
        /// <summary>
        /// Runs while the host opens, once the channel dispatchers exist; adding the inspector here
        /// covers every endpoint rather than a single one.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
                foreach (EndpointDispatcher endpoint in channelDispatcher.Endpoints)
                    endpoint.DispatchRuntime.MessageInspectors.Add(this);
        }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            // A request that already has the property keeps it, so the Add below never meets a
            // name that is already present.
            if (request.Properties.ContainsKey(RemoteEndpointMessageProperty.Name)) return null;
            // callback proxy -> its service channel -> the TcpDuplexSessionChannel -> its TcpClient
            object session = Field(Field(RemotingServices.GetRealProxy(channel), "channel"), "channel");
            TcpClient client = Field(session, "client") as TcpClient;
            if (client != null)
            {
                IPEndPoint remote = (IPEndPoint)client.Client.RemoteEndPoint;
                request.Properties.Add(RemoteEndpointMessageProperty.Name, new RemoteEndpointMessageProperty(remote.Address.ToString(), remote.Port));
            }
            return null;
        }

        private static object Field(object target, string name)
        {
            // Checks the runtime type and then each base type for a non-public instance field. A
            // null target or no match gives null, so the chained lookups end in null instead of
            // throwing.
            for (Type type = target?.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
                if (field != null) return field.GetValue(target);
            }
            return null;
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) { }
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) { }
        public void BeforeSendReply(ref Message reply, object correlationState) { }
    }
}
