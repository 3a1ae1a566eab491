/*
 * Serialises a segment-create DTO to JSON and back. The unset parent id is left out of the text
 * and reads back as null, while a set one survives the round trip.
 */
using TalviRa.Api.Client.Contracts;
using Xunit;

namespace TalviRa.Tests.Core
{
    public class ContractsJsonTests
    {
        [Fact]
        public void DtoRoundTripsThroughItsOwnJsonAndLeavesOutAnAbsentOptionalField()
        {
            var json = new SegmentCreateDto { Name = "Hall" }.ToJson();
            Assert.Equal("{\"name\":\"Hall\"}", json);
            var back = SegmentCreateDto.FromJson(json);
            Assert.Equal("Hall", back.Name);
            Assert.Null(back.ParentId);

            Assert.Equal(7, SegmentCreateDto.FromJson(new SegmentCreateDto { Name = "Attic", ParentId = 7 }.ToJson()).ParentId);
        }
    }
}
