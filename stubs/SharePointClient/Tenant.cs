// Stand-in for the SharePoint tenant administration client (Microsoft.Online.SharePoint.TenantAdministration): site properties over stubs/SharePointServer.
using System;
using Microsoft.SharePoint.Client;

namespace Microsoft.Online.SharePoint.TenantAdministration
{
    public enum DenyAddAndCustomizePagesStatus
    {
        Unknown,
        Disabled,
        Enabled
    }

    public class Tenant : ClientObject
    {
        public Tenant(ClientContext context)
        {
            Context = context;
        }

        /// <summary>
        /// includeDetail is ignored here, unlike the real tenant call, which uses it to fetch more
        /// site detail.
        /// </summary>
        public SiteProperties GetSitePropertiesByUrl(string url, bool includeDetail) =>
            new SiteProperties { Context = Context, Path = "tenant/site?url=" + Uri.EscapeDataString(url) };
    }

    public class SiteProperties : ClientObject
    {
        internal SiteProperties()
        {
        }

        public DenyAddAndCustomizePagesStatus DenyAddAndCustomizePages { get; set; }

        /// <summary>Queues the change; the operation tells when the server has applied it.</summary>
        public SpoOperation Update()
        {
            var operation = new SpoOperation { Context = Context, Path = Path, Body = "DenyAddAndCustomizePages=" + DenyAddAndCustomizePages };
            Context.Load(operation);
            return operation;
        }
    }

    public class SpoOperation : ClientObject
    {
        internal SpoOperation()
        {
        }

        public bool IsComplete { get; internal set; }
        public int PollingInterval { get; internal set; }
    }
}
