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
