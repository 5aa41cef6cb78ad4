// Stands in for the Google2u plugin's row interface (generated rows implement it).
namespace Google2u
{
    public interface IGoogle2uRow { }
}
