/*
 * Carries outgoing mail settings in public fields, which XmlSerializer writes under the given type
 * namespace; unset fields stay false, null or zero.
 */
using System.Xml.Serialization;
using System.Net.Mail;

/// <summary>
/// The type that holds the SMTP settings 
/// </summary>
[System.Xml.Serialization.XmlType(Namespace = "urn:BradeNix-com:MessageAPI:SMTPSettings:data:v1")]
public class SMTPSettings
{
    public bool isEnableSendEvent = false;
    public string userName = null;
    public string password = null;
    public string smtpAddress = null;
    public int smtpPortNumber = 0;
    public SmtpDeliveryMethod deliveryMethod;
}
