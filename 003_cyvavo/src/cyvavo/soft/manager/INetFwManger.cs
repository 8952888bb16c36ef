/*
 * Adds a port to the Windows firewall's current profile by late-bound COM calls. NetFwAddPorts
 * creates the firewall manager and walks LocalPolicy and CurrentProfile to the GloballyOpenPorts
 * collection. It then fills a new open-port object and adds it there. Get and Set read and write
 * COM properties by name through reflection, since no typed interop is referenced.
 */
using System;
using System.Reflection;

namespace cyvavo.soft.manager
{
    /// <summary>
    /// Opens ports in the Windows firewall through its COM objects (HNetCfg).
    /// </summary>
    public class INetFwManger
    {
        public void NetFwAddPorts(string name, int port, string protocol)
        {
            object manager = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwMgr"));
            object profile = Get(Get(manager, "LocalPolicy"), "CurrentProfile");
            object ports = Get(profile, "GloballyOpenPorts");

            object openPort = Activator.CreateInstance(Type.GetTypeFromProgID("HNetCfg.FwOpenPort"));
            Set(openPort, "Name", name);
            Set(openPort, "Port", port);
            // NET_FW_IP_PROTOCOL: 6 is TCP, 17 is UDP.
            Set(openPort, "Protocol", string.Equals(protocol, "UDP", StringComparison.OrdinalIgnoreCase) ? 17 : 6);
            Set(openPort, "Enabled", true);
            // Add is called only after every property is set, so the entry joins the collection
            // already named, numbered and enabled.
            ports.GetType().InvokeMember("Add", BindingFlags.InvokeMethod, null, ports, new[] { openPort });
        }

        static object Get(object target, string name)
        {
            return target.GetType().InvokeMember(name, BindingFlags.GetProperty, null, target, null);
        }

        static void Set(object target, string name, object value)
        {
            target.GetType().InvokeMember(name, BindingFlags.SetProperty, null, target, new[] { value });
        }
    }
}
