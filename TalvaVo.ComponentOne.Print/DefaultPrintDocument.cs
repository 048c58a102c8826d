/*
 * Wraps a single ComponentOne print document, configured in InitializeComponent with A4-style page
 * settings, document info and Polish UI strings, and exposes it through Document. Container
 * registration and disposal follow the standard Component pattern.
 */
using System.ComponentModel;
using C1.C1PrintDocument;
using TalvaVo.DBManager;
using TalvaVo.Logging;

namespace TalvaVo.ComponentOne.Print
{
  /// <summary>
  /// Klasa wydruku
  /// </summary>
  public class DefaultPrintDocument : Component
  {
    private C1PrintDocument printDocument;
    private Container components = null;


    /// <summary>
    /// Konstruktor klasy
    /// </summary>
    /// <param name="container">IContainer container</param>
    public DefaultPrintDocument(IContainer container)
      : this()
    {
      // Registering here makes the container dispose this component together with its other
      // components.
      container.Add(this);
    }



    /// <summary>
    /// Konstruktor klasy.
    /// </summary>
    public DefaultPrintDocument()
    {
      // Both constructors reach this call, so the print document exists before Document can be
      // read.
      InitializeComponent();
    }

    /// <summary>
    /// Właściwość dokument - pobiera dokument
    /// </summary>
    public C1PrintDocument Document
    {
      // Returns the same instance on every call, so settings a caller changes carry into later
      // uses.
      get { return printDocument; }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">bool</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.printDocument = new C1.C1PrintDocument.C1PrintDocument();

      // 
      // printDocument
      // 
      this.printDocument.C1DPageSettings = @"color:True;landscape:False;margins:100,100,100,100;papersize:827,1169,QQA0AA==";
      this.printDocument.ColumnSpacingStr = "0.5in";
      this.printDocument.ColumnSpacingUnit.DefaultType = true;
      this.printDocument.ColumnSpacingUnit.UnitValue = "0.5in";
      this.printDocument.DocumentInfo.Author = "TaxatorUpr";
      this.printDocument.DocumentInfo.Company = "Przykładowa Firma Sp. z o.o.";
      this.printDocument.DocumentInfo.Creator = "TaxatorUpr";
      this.printDocument.DocumentName = "";
      this.printDocument.UIStrings.Content = new string[] {
        "PdfExportRestrictionsWarning:Jeśli nie zostanie wprowadzone hasło właściciela, wszystkie ograniczenia dostępu do dokumentu zostaną zignorowane. Czy chcesz kontynuować?",
        "PdfExportErrorUserPwdMismatch:Wprowadzone hasło użytkownika nie jest poprawne.",
        "PdfExportErrorOwnerPwdMismatch:Wprowadzone hasło właściciela nie jest poprawne.",
        "PdfExportWarningCaption:Ostrzeżenie",
        "PdfExportErrorCaption:Błąd eksportu",
        "PrintCancelling:Anulowanie...",
        "PrintOnPrinter:na {0}",
        "PrintDocumentName:Dokument TaksatorUpr",
        "PrintPreparing:Przygotowanie do wydruku",
        "PrintCancel:Anuluj",
        "PrintCaption:Wydruk",
        "PrintingPageN:Wydruk strony {0} z "};

    }
    #endregion
  }
}
