/*
 * Supplies two types for operations that run over a tile set. The exception records the row,
 * column and optionally the tile where processing failed. The results object reports the overall
 * outcome, the processed count and the failed and errored tile lists. It keeps an exception
 * together with a message string derived from it, and HasIssues folds all of these into one flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Rendario.Stitching.Types
{
	public class TileSetWorkerException : Exception
	{
		public Tile ErrorTile { get; private set; }
		public int Row { get; private set; }
		public int Column { get; private set; }
		public TileSetWorkerException(int row, int column) : this(row, column, null) { }
		public TileSetWorkerException(int row, int column, string message) : this(row, column, message, null) { }
		public TileSetWorkerException(int row, int column, string message, Exception innerException) : this(row, column, message, innerException, null) { }
		public TileSetWorkerException(int row, int column, Exception innerException, Tile errorTile) : this(row, column, null, innerException, errorTile) { }
		/// <summary>
		/// Every other constructor chains down to this one. A null message is replaced with a
		/// default, so row 2, column 5 gives "Error on tile (2,5)".
		/// </summary>
		public TileSetWorkerException(int row, int column, string message, Exception innerException, Tile errorTile) : base(message ?? $"Error on tile ({row},{column})", innerException)
		{
			this.Row = row;
			this.Column = column;
			this.ErrorTile = errorTile;
		}
	}

	[DataContract]
	public class TileSetWorkerResults
	{
		public enum OperationResult { Success, Error, Aborted, Unknown }

		/// <summary>
		/// Not a data member, so only ExceptionMessage survives serialization.
		/// </summary>
		private Exception exception = null;

		[DataMember]
		public int NumberOfProcessedTiles { get; set; }

		public int NumberOfFailedTiles
		{
			get
			{
				return FailedTiles.Count;
			}
		}

		/// <summary>
		/// Derived rather than stored. For example, 10 processed with 2 failed and 1 errored gives
		/// 7.
		/// </summary>
		public int NumberOfSuccessfulTiles
		{
			get
			{
				return NumberOfProcessedTiles - NumberOfFailedTiles - NumberOfErroredTiles;
			}
		}

		public int NumberOfErroredTiles
		{
			get
			{
				return ErroredTiles.Count;
			}
		}

		[DataMember]
		public OperationResult ExecutionResult { get; set; }

		[DataMember]
		public string Message { get; set; }

		public object Details { get; set; }

		public Exception Exception
		{
			get { return exception; }
			// Keeps ExceptionMessage in step with the exception. Null clears it; otherwise the
			// message is built by RecursiveExceptionMessage.BuildMessage with an argument of 3.
			set
			{
				exception = value;

				if (value == null)
				{
					ExceptionMessage = null;
				}
				else
				{
					ExceptionMessage = RecursiveExceptionMessage.BuildMessage(value, 3);
				}
			}
		}

		[DataMember]
		public string ExceptionMessage { get; private set; }


		[DataMember]
		public List<Tile> FailedTiles { get; private set; }

		[DataMember]
		public List<Tile> ErroredTiles { get; private set; }

		/// <summary>
		/// A default instance has an Unknown result, so HasIssues is already true for it.
		/// </summary>
		public TileSetWorkerResults() : this(OperationResult.Unknown, 0) { }

		public TileSetWorkerResults(OperationResult executionResult, int nProcessed) : this(executionResult, nProcessed, String.Empty) { }

		public TileSetWorkerResults(OperationResult executionResult, int nProcessed, string message)
		{
			this.ExecutionResult = executionResult;
			this.NumberOfProcessedTiles = nProcessed;
			this.FailedTiles = new List<Tile>();
			this.ErroredTiles = new List<Tile>();
			this.Message = message;
			Details = null;
			Exception = null;
		}

		public static TileSetWorkerResults CreateError(Exception exception, string message, int nProcessed, object details)
		{
			return new TileSetWorkerResults(OperationResult.Error, nProcessed, message) { Exception = exception, Details = details };
		}

		/// <summary>
		/// True for any result other than Success, for any failed or errored tile, or when an
		/// exception message is present.
		/// </summary>
		public bool HasIssues
		{
			get
			{
				// Error result?
				if (this.ExecutionResult != OperationResult.Success)
				{
					return true;
				}

				// Failed or errored tiles?
				if (this.NumberOfFailedTiles > 0 || this.NumberOfErroredTiles > 0)
				{
					return true;
				}
				// Exception?
				if (this.ExceptionMessage != null)
				{
					return true;
				}
				return false;
			}
		}

	}
}
