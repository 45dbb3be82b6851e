// Stand-in for Unity's UI module (no engine here): the controls keep their values; nothing is drawn.
// Texts are printed by the screen command.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
        public Font font { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Shadow : Behaviour { }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        public float value { get; set; }
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";
    }
}
