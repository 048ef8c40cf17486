[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Web.Services.WebServiceBindingAttribute(Name="WEBSERVICE_CIBinding", Namespace="urn:WEBSERVICE_CI")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
public class WEBSERVICE_CI : System.Web.Services.Protocols.SoapHttpClientProtocol {
    
    private System.Threading.SendOrPostCallback checkdataOperationCompleted;
    
    private System.Threading.SendOrPostCallback loginOperationCompleted;
    
    private System.Threading.SendOrPostCallback registerOperationCompleted;
    
    private System.Threading.SendOrPostCallback uploadOperationCompleted;
    
    private System.Threading.SendOrPostCallback update_imageOperationCompleted;
    private System.Threading.SendOrPostCallback list_galleryOperationCompleted;
    private System.Threading.SendOrPostCallback like_galleryOperationCompleted;

    public WEBSERVICE_CI() {
        this.Url = "http://promo-service.example/index.php/service/wsdl";
    }
    
    public event checkdataCompletedEventHandler checkdataCompleted;
    
    public event loginCompletedEventHandler loginCompleted;

    public event registerCompletedEventHandler registerCompleted;

    public event uploadCompletedEventHandler uploadCompleted;

    public event update_imageCompletedEventHandler update_imageCompleted;

    public event list_galleryCompletedEventHandler list_galleryCompleted;
    
    public event like_galleryCompletedEventHandler like_galleryCompleted;


    [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WEBSERVICE_CI#checkdata", RequestNamespace="urn:WEBSERVICE_CI", ResponseNamespace="urn:WEBSERVICE_CI")]
    [return: System.Xml.Serialization.SoapElementAttribute("return")]
    public string checkdata(string name) {
        object[] results = this.Invoke("checkdata", new object[] {
                    name});
        return ((string)(results[0]));
    }
    
    public void checkdataAsync(string name) {
        this.checkdataAsync(name, null);
    }
    
    public void checkdataAsync(string name, object userState) {
        if ((this.checkdataOperationCompleted == null)) {
            this.checkdataOperationCompleted = new System.Threading.SendOrPostCallback(this.OncheckdataOperationCompleted);
        }
        this.InvokeAsync("checkdata", new object[] {
                    name}, this.checkdataOperationCompleted, userState);
    }
    
    private void OncheckdataOperationCompleted(object arg) {
        if ((this.checkdataCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.checkdataCompleted(this, new checkdataCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WEBSERVICE_CI#login", RequestNamespace="urn:WEBSERVICE_CI", ResponseNamespace="urn:WEBSERVICE_CI")]
    [return: System.Xml.Serialization.SoapElementAttribute("return")]
    public string login(string name) {
        object[] results = this.Invoke("login", new object[] {
                    name});
        return ((string)(results[0]));
    }
    
    public void loginAsync(string name) {
        this.loginAsync(name, null);
    }
    
    public void loginAsync(string name, object userState) {
        if ((this.loginOperationCompleted == null)) {
            this.loginOperationCompleted = new System.Threading.SendOrPostCallback(this.OnloginOperationCompleted);
        }
        this.InvokeAsync("login", new object[] {
                    name}, this.loginOperationCompleted, userState);
    }
    
    private void OnloginOperationCompleted(object arg) {
        if ((this.loginCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.loginCompleted(this, new loginCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WEBSERVICE_CI#register", RequestNamespace="urn:WEBSERVICE_CI", ResponseNamespace="urn:WEBSERVICE_CI")]
    [return: System.Xml.Serialization.SoapElementAttribute("return")]
    public string register(string name) {
        object[] results = this.Invoke("register", new object[] {
                    name});
        return ((string)(results[0]));
    }
    
    public void registerAsync(string name) {
        this.registerAsync(name, null);
    }
    
    public void registerAsync(string name, object userState) {
        if ((this.registerOperationCompleted == null)) {
            this.registerOperationCompleted = new System.Threading.SendOrPostCallback(this.OnregisterOperationCompleted);
        }
        this.InvokeAsync("register", new object[] {
                    name}, this.registerOperationCompleted, userState);
    }
    
    private void OnregisterOperationCompleted(object arg) {
        if ((this.registerCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.registerCompleted(this, new registerCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WEBSERVICE_CI#upload", RequestNamespace="urn:WEBSERVICE_CI", ResponseNamespace="urn:WEBSERVICE_CI")]
    [return: System.Xml.Serialization.SoapElementAttribute("return")]
    public string upload(string name) {
        object[] results = this.Invoke("upload", new object[] {
                    name});
        return ((string)(results[0]));
    }
    
    public void uploadAsync(string name) {
        this.uploadAsync(name, null);
    }
    
    public void uploadAsync(string name, object userState) {
        if ((this.uploadOperationCompleted == null)) {
            this.uploadOperationCompleted = new System.Threading.SendOrPostCallback(this.OnuploadOperationCompleted);
        }
        this.InvokeAsync("upload", new object[] {
                    name}, this.uploadOperationCompleted, userState);
    }
    
    private void OnuploadOperationCompleted(object arg) {
        if ((this.uploadCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.uploadCompleted(this, new uploadCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WEBSERVICE_CI#update_image", RequestNamespace="urn:WEBSERVICE_CI", ResponseNamespace="urn:WEBSERVICE_CI")]
    [return: System.Xml.Serialization.SoapElementAttribute("return")]
    public string update_image(string name) {
        object[] results = this.Invoke("update_image", new object[] {
                    name});
        return ((string)(results[0]));
    }
    
    public void update_imageAsync(string name) {
        this.update_imageAsync(name, null);
    }
    
    public void update_imageAsync(string name, object userState) {
        if ((this.update_imageOperationCompleted == null)) {
            this.update_imageOperationCompleted = new System.Threading.SendOrPostCallback(this.Onupdate_imageOperationCompleted);
        }
        this.InvokeAsync("update_image", new object[] {
                    name}, this.update_imageOperationCompleted, userState);
    }
    
    private void Onupdate_imageOperationCompleted(object arg) {
        if ((this.update_imageCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.update_imageCompleted(this, new update_imageCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WEBSERVICE_CI#list_gallery", RequestNamespace="urn:WEBSERVICE_CI", ResponseNamespace="urn:WEBSERVICE_CI")]
    [return: System.Xml.Serialization.SoapElementAttribute("return")]
    public string list_gallery(string name) {
        object[] results = this.Invoke("list_gallery", new object[] {
                    name});
        return ((string)(results[0]));
    }
    
    public void list_galleryAsync(string name) {
        this.list_galleryAsync(name, null);
    }
    
    public void list_galleryAsync(string name, object userState) {
        if ((this.list_galleryOperationCompleted == null)) {
            this.list_galleryOperationCompleted = new System.Threading.SendOrPostCallback(this.Onlist_galleryOperationCompleted);
        }
        this.InvokeAsync("list_gallery", new object[] {
                    name}, this.list_galleryOperationCompleted, userState);
    }
    
    private void Onlist_galleryOperationCompleted(object arg) {
        if ((this.list_galleryCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.list_galleryCompleted(this, new list_galleryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    [System.Web.Services.Protocols.SoapRpcMethodAttribute("urn:WEBSERVICE_CI#like_gallery", RequestNamespace="urn:WEBSERVICE_CI", ResponseNamespace="urn:WEBSERVICE_CI")]
    [return: System.Xml.Serialization.SoapElementAttribute("return")]
    public string like_gallery(string name) {
        object[] results = this.Invoke("like_gallery", new object[] {
                    name});
        return ((string)(results[0]));
    }
    
    public void like_galleryAsync(string name) {
        this.like_galleryAsync(name, null);
    }
    
    public void like_galleryAsync(string name, object userState) {
        if ((this.like_galleryOperationCompleted == null)) {
            this.like_galleryOperationCompleted = new System.Threading.SendOrPostCallback(this.Onlike_galleryOperationCompleted);
        }
        this.InvokeAsync("like_gallery", new object[] {
                    name}, this.like_galleryOperationCompleted, userState);
    }
    
    private void Onlike_galleryOperationCompleted(object arg) {
        if ((this.like_galleryCompleted != null)) {
            System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
            this.like_galleryCompleted(this, new like_galleryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
        }
    }
    
    public new void CancelAsync(object userState) {
        base.CancelAsync(userState);
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
public delegate void checkdataCompletedEventHandler(object sender, checkdataCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class checkdataCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal checkdataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    public string Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
public delegate void loginCompletedEventHandler(object sender, loginCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class loginCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal loginCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    public string Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
public delegate void registerCompletedEventHandler(object sender, registerCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class registerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal registerCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    public string Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
public delegate void uploadCompletedEventHandler(object sender, uploadCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class uploadCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal uploadCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    public string Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
public delegate void update_imageCompletedEventHandler(object sender, update_imageCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class update_imageCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal update_imageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    public string Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
public delegate void list_galleryCompletedEventHandler(object sender, list_galleryCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class list_galleryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal list_galleryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    public string Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
public delegate void like_galleryCompletedEventHandler(object sender, like_galleryCompletedEventArgs e);

[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "0.0.0.0")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
public partial class like_galleryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
    
    private object[] results;
    
    internal like_galleryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
            base(exception, cancelled, userState) {
        this.results = results;
    }
    
    public string Result {
        get {
            this.RaiseExceptionIfNecessary();
            return ((string)(this.results[0]));
        }
    }
}
