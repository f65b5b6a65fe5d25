namespace TELMETRO.Mobile.Core.DTO
{
    /// <summary>
    /// Par código / texto de um Spinner; o ArrayAdapter mostra o ToString().
    /// </summary>
    public class Bindable
    {
        public int Id { get; set; }
        public string Text { get; set; }

        public Bindable() { }

        public Bindable(int id, string text)
        {
            Id = id;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// Como Bindable, com o código em texto.
    /// </summary>
    public class BindableStr
    {
        public string Id { get; set; }
        public string Text { get; set; }

        public BindableStr() { }

        public BindableStr(string id, string text)
        {
            Id = id;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
