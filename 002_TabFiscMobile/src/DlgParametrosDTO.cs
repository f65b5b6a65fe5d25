#pragma warning disable 1591

using System;
using System.Web.Services;
using System.Diagnostics;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.ComponentModel;


[System.SerializableAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fiscalizacao.example/webservice")]
public class DlgParametrosDTO {
    
    private string DataSolField;
    
    private string DiligenciaSolField;
    
    private string CidadeSolField;
    
    private string NumeroSolField;

    public string DataSol {
        get {
            return this.DataSolField;
        }
        set {
            this.DataSolField = value;
        }
    }
    
    public string DiligenciaSol {
        get {
            return this.DiligenciaSolField;
        }
        set {
            this.DiligenciaSolField = value;
        }
    }
    
    public string CidadeSol {
        get {
            return this.CidadeSolField;
        }
        set {
            this.CidadeSolField = value;
        }
    }
    
    public string NumeroSol {
        get {
            return this.NumeroSolField;
        }
        set {
            this.NumeroSolField = value;
        }
    }
}

#pragma warning restore 1591
