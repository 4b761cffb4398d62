/// <summary>The editor category a node is listed under.</summary>
public class CategoryAttribute : System.Attribute
{
    public string category;

    public CategoryAttribute(string category)
    {
        this.category = category;
    }
}
