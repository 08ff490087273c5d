using System.CodeDom.Compiler;

namespace taltadex.SharePointWebRef
{
    [GeneratedCode("System.Web.Services", "4.0.30319.17929")]
    public delegate void GetAttachmentCollectionCompletedEventHandler(object sender, GetAttachmentCollectionCompletedEventArgs e);
}
