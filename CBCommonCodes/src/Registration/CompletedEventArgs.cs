// Event data of the registration web service's completed events (the service proxy is not in the code).
namespace CBCommonCodes.Registration
{
    public class CheckKeyCompletedEventArgs : System.EventArgs { }
    public class CheckRegistrationCompletedEventArgs : System.EventArgs { }
    public class RegistrationCompletedEventArgs : System.EventArgs { }
    public class SaveLicenseCompletedEventArgs : System.EventArgs { }
    public class SaveRegistrationCompletedEventArgs : System.EventArgs { }
}
