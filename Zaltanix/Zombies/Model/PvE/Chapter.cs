/*
 * Runtime chapter holding its static template, set once by the constructor, and a settable Id.
 */
namespace Zaltanix.Zombies.Model.PvE
{
    public class Chapter
    {
        public Chapter(ChapterStaticModel model)
        {
            Template = model;
        }

        public string Id { get; set; }
        public ChapterStaticModel Template { get; private set; }
    }
}
