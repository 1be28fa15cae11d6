/*
 * Tests GlobalBookerModel.IsHomeLocation against boundary rings given as (latitude, longitude)
 * points. Each case builds a new model whose host details hold only that boundary list, then
 * checks points inside, outside and on the edges of a 10 by 10 square. Further cases cover a
 * clockwise ring, an empty list, a ring whose last point does not repeat the first, and a (-180,
 * -180) vertex that the test expects to be dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.ResponseData;
using Xunit;

namespace GlobalBooker.Tests
{
    [Collection("model")]
    public class HomeLocationTests
    {
        // The fixture gives the models created here their data folder.
        public HomeLocationTests(ModelFixture app)
        {
        }

        static GEOLocation At(double lat, double lng) => new GEOLocation { Latitude = lat, Longitude = lng };

        // A model created again, holding host details with these boundary points (lat, lng).
        static GlobalBookerModel ModelWithBoundaries(params (double Lat, double Lng)[] points)
        {
            // Passing true lets Activator call the non-public parameterless constructor, so each
            // case gets a model of its own that no other test touches.
            var model = (GlobalBookerModel)Activator.CreateInstance(typeof(GlobalBookerModel), true);
            var hostDetails = new HostDetails(new HostResponseData
            {
                HomeSystemBoundaries = new DataStampedResponse<List<GEOLocation>> { Data = points.Select(p => At(p.Lat, p.Lng)).ToList() }
            });
            // The property is set through reflection so that IsHomeLocation reads these
            // boundaries; the response holds no other host data.
            typeof(GlobalBookerModel).GetProperty(nameof(GlobalBookerModel.HostDetails)).SetValue(model, hostDetails);
            return model;
        }

        [Fact]
        public void WindingNumberDecidesInsideOutsideAndEdges()
        {
            // Points are (lat, lng), so the square spans latitudes 0 to 10 and longitudes 0 to 10,
            // and its closing point repeats the first.
            var square = ModelWithBoundaries((0, 0), (0, 10), (10, 10), (10, 0), (0, 0));
            Assert.True(square.IsHomeLocation(At(5, 5)));
            Assert.False(square.IsHomeLocation(At(5, -5)));
            Assert.False(square.IsHomeLocation(At(5, 15)));
            Assert.False(square.IsHomeLocation(At(15, 5)));
            // Half-open: the southern edge is inside, the northern one outside.
            Assert.True(square.IsHomeLocation(At(0, 5)));
            // Latitude 10 is the square's northern edge, so this point sits on the edge that
            // counts as outside.
            Assert.False(square.IsHomeLocation(At(10, 5)));
            // A null location is not home.
            Assert.False(square.IsHomeLocation(null));

            // The same square traced the other way and left open; the centre must still be inside,
            // so the direction of the ring does not change the result.
            var clockwise = ModelWithBoundaries((0, 0), (10, 0), (10, 10), (0, 10));
            Assert.True(clockwise.IsHomeLocation(At(5, 5)));
            // With no boundary points, no location is home.
            Assert.False(ModelWithBoundaries().IsHomeLocation(At(5, 5)));
        }

        [Fact]
        public void OpenRingIsClosedAndUnsetVerticesAreDropped()
        {
            var open = ModelWithBoundaries((0, 0), (0, 10), (10, 10), (10, 0));
            Assert.True(open.IsHomeLocation(At(5, 5)));
            Assert.False(open.IsHomeLocation(At(5, -5)));

            // Were the (-180, -180) vertex kept, the ring would add a spike from (0, 10) through
            // (-180, -180) to (10, 10). At latitude -2 that spike covers longitudes -2 to about
            // 7.9, so (-2, 5) would count as inside and the check after this one would fail.
            var withUnset = ModelWithBoundaries((0, 0), (0, 10), (-180, -180), (10, 10), (10, 0));
            Assert.True(withUnset.IsHomeLocation(At(5, 5)));
            Assert.False(withUnset.IsHomeLocation(At(-2, 5)));
        }
    }
}
