/*
 * Checks tile positions and the registrations between neighbouring tiles. A TileKey is given as
 * row then column, so B lies right of A and C below it, and a registration built from two keys has
 * the first as its ReferenceTile. A collection holds one registration per pair and answers for
 * either direction, giving the inverse with mirrored position when asked the other way round.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;

namespace Rendario.Stitching.Types.Tests
{
    public class TileRegistrationTests
    {
        private static readonly TileKey A = new TileKey(0, 0);
        private static readonly TileKey B = new TileKey(0, 1);
        private static readonly TileKey C = new TileKey(1, 0);

        [Fact]
        public void PositionTiles()
        {
            TileSet tileSet = new TileSet(2, 3);
            Tile tile = tileSet.AddNewTile(0, 0);
            tileSet.AddNewTile(1, 2);

            Assert.False(tile.HasPosition);
            Assert.Throws<InvalidOperationException>(() => tile.Position);
            tile.PositioningDetails.SetToUnaligned(1, 2);
            Assert.True(tile.HasPosition);
            Assert.Equal(new PointF(1, 2), tile.Position);
            tile.PositioningDetails.SetToCalculated(3, 4);
            Assert.Equal(new PointF(3, 4), tile.Position);
            tile.PositioningDetails.SetToManualAndPin(5, 6);
            Assert.Equal(new PointF(5, 6), tile.Position);
            Assert.True(tile.PositioningDetails.IsPinnedPosition);
            tile.PositioningDetails.Error = 0.25;
            tile.PositioningDetails.Confidence = 0.75;
            // The copy keeps its own positioning details, so ResetTilePositions below does not
            // reach it and it stays at (5, 6).
            Tile copy = new Tile(tile);
            Assert.Equal(new[] { 0.25, 0.75 }, new[] { copy.PositioningDetails.Error, copy.PositioningDetails.Confidence });

            tileSet.ResetTilePositions();
            Assert.Equal(new PointF(1, 2), tile.Position);
            Assert.False(tile.PositioningDetails.IsPinnedPosition);
            Assert.Equal(new PointF(5, 6), copy.Position);

            // Tiles at (0, 0) and (1, 2) span rows 0 to 1 and columns 0 to 2.
            TileRangeIndex range = TileRangeIndex.FromTiles(tileSet.Tiles);
            Assert.Equal(new[] { 0, 1, 0, 2 }, new[] { range.MinRow, range.MaxRow, range.MinColumn, range.MaxColumn });
        }

        [Fact]
        public void KeepRegistrationsBetweenNeighbouringTiles()
        {
            TileSet tileSet = TileSet.CreateFilledTileSet(2, 2, new Size(10, 10));
            var registrations = new TileRegistrationCollection();
            // A to B with offset (90, 1), score 0.9 and valid; the C to A registration is invalid,
            // so there is one of each.
            TileRegistration ab = new TileRegistration(A, B, new PointF(90, 1), 0.9, true);
            registrations.Add(ab);
            registrations.Add(new TileRegistration(C, A, new PointF(0, -80), 0.5, false));

            Assert.Equal(2, registrations.Count);
            Assert.Equal(1, registrations.CountValid);
            Assert.Equal(1, registrations.CountInvalid);
            // The tile to the left of B is A, so the stored A-B registration itself comes back;
            // asked as B to A, the inverse gives (-90, -1).
            Assert.Same(ab, registrations.GetRegistration(AdjacentPosition.Left, B));
            Assert.Equal(new PointF(-90, -1), registrations.GetRegistration(B, A).RelativePosition);
            Assert.True(registrations.TryGetRegistration(C, A, out TileRegistration ca));
            Assert.Equal(C, ca.ReferenceTile);
            Assert.Equal(new PointF(0, -80), ca.RelativePosition);
            Assert.True(registrations.ContainsRegistration(A, AdjacentPosition.Bottom));
            Assert.False(registrations.HasRegistrations(new TileKey(1, 1)));

            Tile tileA = tileSet.GetTile(0, 0);
            Assert.Equal(new List<AdjacentPosition> { AdjacentPosition.Right, AdjacentPosition.Bottom }, registrations.GetRegisteredNeighbors(tileA));
            Assert.Equal(B, registrations.GetRegistrationsToNeighbors(tileA)[AdjacentPosition.Right].ReferenceTile);
            Assert.Equal(B, registrations.GetNeighborRegistrationsToTile(tileA)[AdjacentPosition.Right].Tile);
            // A has two registrations, to B valid and to C invalid, so half are valid: 0.5.
            Assert.Equal(0.5, registrations.RatioValidNeighborRegistrations(tileA));

            // Replacing by B to A overwrites the A-B pair held the other way round: the count
            // stays 2, A to B reads the mirrored (95, 0), and with both now invalid CountValid is
            // 0.
            registrations.Replace(new TileRegistration(B, A, new PointF(-95, 0), 0.3, false));
            Assert.Equal(2, registrations.Count);
            Assert.Equal(new PointF(95, 0), registrations.GetRegistration(A, B).RelativePosition);
            Assert.Equal(0, registrations.CountValid);

            // The clone copies each registration, so a score changed in it leaves the original at
            // 0.3.
            TileRegistrationCollection clone = registrations.Clone();
            clone.GetRegistration(A, B).Score = 0.1;
            Assert.Equal(0.3, registrations.GetRegistration(A, B).Score);

            // Every key shifts by one row and one column: A (0, 0) becomes (1, 1) and B (0, 1)
            // becomes (1, 2).
            TileRegistrationCollection moved = registrations.CreateMoved(1, 1);
            Assert.True(moved.ContainsRegistration(new TileKey(1, 1), new TileKey(1, 2)));
            Assert.False(moved.ContainsRegistration(A, B));
            Assert.Equal(new TileKey(1, 2), moved.GetRegistration(new TileKey(1, 2), new TileKey(1, 1)).ReferenceTile);
            // The range holds A and B but not C in row 1, so only the A-B registration is kept.
            TileRegistrationCollection firstRow = registrations.CreateSubCollection(0, 0, 0, 1);
            Assert.Equal(1, firstRow.Count);
            Assert.True(firstRow.ContainsRegistration(B, A));

            // Moves B's registrations from (0, 1) to (1, 1), leaving the pair count at 2 until C-A
            // is removed.
            registrations.MoveTile(0, 1, 1, 1);
            Assert.True(registrations.ContainsRegistration(A, new TileKey(1, 1)));
            Assert.False(registrations.ContainsRegistration(A, B));
            registrations.Remove(C, A);
            Assert.Equal(1, registrations.Count);
        }

        [Fact]
        public void AnInverseRegistrationSharesScoreAndValidityAndMirrorsThePosition()
        {
            TileRegistration registration = new TileRegistration(A, B, new PointF(90, 1), 0.9, true);

            // Score and validity set through the inverse show on the original, and a new position
            // on the original is mirrored on the inverse.
            registration.Inverse.Score = 0.2;
            registration.Inverse.IsValid = false;
            registration.RelativePosition = new PointF(3, 4);

            Assert.Equal(0.2, registration.Score);
            Assert.False(registration.IsValid);
            Assert.Equal(new PointF(-3, -4), registration.Inverse.RelativePosition);
            Assert.True(registration.Inverse.IsInverseRegistrationOf(registration));
            Assert.Same(registration, registration.Inverse.Inverse);
            Assert.True(registration.IsHorizontal);
        }

        [Fact]
        public void ACollectionRefusesARegistrationHeldEitherWayAndOneItLacks()
        {
            var registrations = new TileRegistrationCollection();
            registrations.Add(new TileRegistration(A, B));

            // B to A is refused as well as a second A to B, since the pair is held either way.
            Assert.Throws<ArgumentException>(() => registrations.Add(new TileRegistration(B, A)));
            Assert.Throws<ArgumentException>(() => registrations.Add(new TileRegistration(A, B)));
            Assert.Throws<KeyNotFoundException>(() => registrations.GetRegistration(A, C));
            Assert.Throws<KeyNotFoundException>(() => registrations.Remove(C, A));
            // C has no registration to the tile above it, so TryGetRegistration returns false and
            // sets the out value to null.
            Assert.False(registrations.TryGetRegistration(AdjacentPosition.Top, C, out TileRegistration none));
            Assert.Null(none);
            Assert.Empty(registrations.InvalidRegistrations);
            Assert.Single(registrations.ValidRegistrations);
        }
    }
}
