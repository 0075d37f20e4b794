using System.IO;
using Core.Profiles;
using Core.Structure;
using Xunit;

namespace Tests
{
    public class ProfileTests
    {
        static Profile Make(params float[] ys)
        {
            Profile p = new Profile();
            for (int i = 0; i < ys.Length; i++)
                p.AddPoint(new Point2D(i, ys[i], 0));
            return p;
        }

        [Fact]
        public void SaveAndLoadRoundTripTheProfileFileWithItsStatistics()
        {
            string file = Path.Combine(Path.GetTempPath(), "round.profile");
            Make(1.5f, -2f, 4f, 0.5f).Save(file);

            Profile back = new Profile();
            back.Load(file);

            Assert.Equal(4, back.points.Count);
            Assert.Equal(4, back.list.Count);
            Assert.Equal(-2f, back.points[1].Y);
            Assert.Equal(-2f, back.getMinY());
            Assert.Equal(4f, back.getMaxY());
            Assert.Equal(1f, back.getAverage());
            Assert.Equal(3f, back.getSizeX());
            Assert.Equal(6f, back.getSizeY());
        }
    }
}
