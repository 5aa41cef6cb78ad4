// Stands in for the Google2u plugin's database interface (generated tables implement it).
namespace Google2u
{
    public interface IGoogle2uDB { }
}
