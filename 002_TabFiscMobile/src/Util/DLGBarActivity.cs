namespace TabFisc.Mobile.Util
{
    /// <summary>
    /// Base das telas de movimentos de diligência.
    /// </summary>
    public class DLGBarActivity : OBTELIOBarActivity
    {
        /// <summary>
        /// Id do movimento em edição; 0 é um movimento novo (inserido ao salvar).
        /// </summary>
        public int? DlgMovId { get; set; } = 0;
    }
}
