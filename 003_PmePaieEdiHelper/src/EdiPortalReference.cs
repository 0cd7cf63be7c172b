[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.8.3928.0")]
[System.Xml.Serialization.XmlType(Namespace = "http://sage.com/EdiPortal/V3.0/")]
public enum StatusEnum
{
    AuthorizedBySage,
    ReceivedByEdiPartner,
    TransformedByEdiPartner,
    VerifiedByEdiPartner,
    PostedToDestination,
    AcknowledgedByDestination,
    AcceptedByDestination,
    CanceledByEdiPartner,
    AcknowledgedByCustomer,
    InvoiceAccepted,
    PaymentAccepted,
    FileChecked,
    ContractChecked,
    WaitingForContract,
    DocumentChecked,
    RejectedBySage,
    NonConformantAuthorization,
    TransformationFailed,
    NonConformantEdi,
    NonConformantFormat,
    NonConformantVersion,
    EdiRejectedByDestination,
    UnexpectedDeclaration,
    CommunicationWithDestinationFailed,
    NonConformantXslTransformation,
    SageSendError,
    EdiPartnerSendError,
    InvoiceRejected,
    FileCheckedError,
    ContractError,
    DocumentCheckedError,
    NonConformantData,
    PartlyRejected,
    InProgressWithAcceptance,
    PostedThenClosed,
    InProgress,
    InProgressWithErrors,
    PartnerConformant,
    RejectOrAnomaly
}

[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.8.3928.0")]
public delegate void TestConnectionCompletedEventHandler(object sender, TestConnectionCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.8.3928.0")]
public partial class TestConnectionCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
{
    internal TestConnectionCompletedEventArgs(System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
    {
    }
}

[System.Serializable]
[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.8.3928.0")]
[System.Xml.Serialization.XmlType(Namespace = "http://sage.com/EdiPortal/V3.0/")]
public partial class DeclarationStatusInfo
{
    /// <summary>
    /// The zipped status details of one declaration (see UnZipXmlDocument).
    /// </summary>
    public System.Xml.XmlElement StatusDetails;
}

[System.CodeDom.Compiler.GeneratedCode("wsdl", "4.8.3928.0")]
[System.ComponentModel.DesignerCategory("code")]
[System.Web.Services.WebServiceBinding(Name = "EdiPortalServiceSoap", Namespace = "http://sage.com/EdiPortal/V3.0/")]
public partial class EdiPortalService : System.Web.Services.Protocols.SoapHttpClientProtocol
{
    [System.Web.Services.Protocols.SoapDocumentMethod("http://sage.com/EdiPortal/V3.0/GetDeclarationStatuses", RequestNamespace = "http://sage.com/EdiPortal/V3.0/", ResponseNamespace = "http://sage.com/EdiPortal/V3.0/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
    public DeclarationStatusInfo[] GetDeclarationStatuses(string accessToken, string notificationEmail, string[] idDsn)
    {
        object[] results = this.Invoke("GetDeclarationStatuses", new object[] { accessToken, notificationEmail, idDsn });
        return (DeclarationStatusInfo[])results[0];
    }
}
