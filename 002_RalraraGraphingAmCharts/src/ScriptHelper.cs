/*
 * Receives calls from the chart page and forwards them to the GraphUC that created it: image
 * strings go into its image properties, and annotation edits go to AddGraphAnnotation.
 */
using System;
using System.Runtime.InteropServices;

namespace Ralrara.Graphing.AmCharts
{
    /// <summary>
    /// Object exposed to the script of the graph page.
    /// </summary>
    [ComVisible(true)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    public class ScriptHelper
    {
        private GraphUC GraphControl;
        public ScriptHelper(GraphUC uc)
        {
            this.GraphControl = uc;
        }

        public void UpdateGraphImageForSaving(string str)
        {
            // Resetting to null first makes the next assignment a real change even when the page
            // sends the same image string twice, so change notifications fire again.
            GraphControl.GraphImageForSaving = null;
            GraphControl.GraphImageForSaving = str;
        }

        public void UpdateGraphImageForPrinting(string str)
        {
            GraphControl.GraphImageForPrinting = null;
            GraphControl.GraphImageForPrinting = str;
        }

        public void AddGraphAnnotation(string timestamp, string label, string graph)
        {
            GraphControl.AddGraphAnnotation(timestamp, label, graph);
        }
    }
}
