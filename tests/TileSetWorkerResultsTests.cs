/*
 * Checks how TileSetWorkerResults counts tiles and decides HasIssues, how an error result is built
 * from a tile exception, and how the exception message nests inner messages.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Rendario.Stitching.Types.Tests
{
    public class TileSetWorkerResultsTests
    {
        [Fact]
        public void ReportAWorkersOutcome()
        {
            TileSet tileSet = new TileSet(2, 2);
            // Five tiles in total; successes are derived as total minus failed minus errored, 5 -
            // 1 - 1 = 3.
            var results = new TileSetWorkerResults(TileSetWorkerResults.OperationResult.Success, 5);
            Assert.False(results.HasIssues);

            results.FailedTiles.Add(tileSet.AddNewTile(0, 0));
            results.ErroredTiles.Add(tileSet.AddNewTile(0, 1));
            Assert.True(results.HasIssues);
            Assert.Equal(1, results.NumberOfFailedTiles);
            Assert.Equal(1, results.NumberOfErroredTiles);
            Assert.Equal(3, results.NumberOfSuccessfulTiles);
            results.FailedTiles.Clear();
            // The errored tile is still listed, so clearing only the failed tiles leaves HasIssues
            // true.
            Assert.True(results.HasIssues);

            // The message shows (1,0), the first two numbers given, followed by each inner message
            // in parentheses.
            var exception = new TileSetWorkerException(1, 0, new InvalidOperationException("inner", new Exception("deepest")), tileSet.GetTile(0, 1));
            TileSetWorkerResults error = TileSetWorkerResults.CreateError(exception, "failed", 2, "details");
            Assert.Equal(TileSetWorkerResults.OperationResult.Error, error.ExecutionResult);
            Assert.Equal("Error on tile (1,0)(inner(deepest))", error.ExceptionMessage);
            Assert.True(error.HasIssues);
            // With no exception there is no message.
            error.Exception = null;
            Assert.Null(error.ExceptionMessage);

            // Null or empty metadata cannot be persisted; one entry is enough.
            Assert.False(new StitchingMetadata(null).CanPersist());
            Assert.False(new StitchingMetadata(new Dictionary<string, string>()).CanPersist());
            Assert.True(new StitchingMetadata(new Dictionary<string, string> { { "scan", "1" } }).CanPersist());
        }

        [Fact]
        public void ASuccessWithAnExceptionHasIssuesAndTheMessageStopsAtThreeLevels()
        {
            // Five nested levels, but the message holds the outer one and three inner ones,
            // "1(2(3(4)))".
            Exception nested = new Exception("1", new Exception("2", new Exception("3", new Exception("4", new Exception("5")))));
            var results = new TileSetWorkerResults(TileSetWorkerResults.OperationResult.Success, 1) { Exception = nested };

            Assert.True(results.HasIssues);
            Assert.Equal("1(2(3(4)))", results.ExceptionMessage);
            // A default-constructed result already reports issues.
            Assert.True(new TileSetWorkerResults().HasIssues);
        }
    }
}
