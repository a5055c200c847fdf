namespace GithubRepoRemoverRefitInternalGenerated
{
    // Refit.g.cs marks its classes with this; Refit's generator would emit it beside that file.
    internal sealed class PreserveAttribute : Attribute
    {
    }
}
