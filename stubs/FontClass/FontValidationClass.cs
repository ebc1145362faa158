// Stand-in for the maker's licence module FontClass.dll, which can't be had here.
// It always refuses: CheckRegistration answers "needx" (not registered).
namespace FontClass
{
    public class FontValidationClass
    {
        public string CheckRegistration()
        {
            return "needx";
        }
    }
}
