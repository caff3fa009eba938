// Stands in for System.Management (WMI; Mono throws NotImplementedException): "SELECT * FROM Win32_PrintJob" lists the
// jobs the print system (CUPS, through libcups) still holds, each with its Document (the job's title) and Status.
// None once the print system holds none, as Windows lists none after a job has printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace System.Management
{
	public class ManagementObjectSearcher : IDisposable
	{
		private readonly string queryString;

		public ManagementObjectSearcher(string queryString) { this.queryString = queryString; }

		public ManagementObjectCollection Get()
		{
			// This stub answers only queries ending in FROM Win32_PrintJob and throws
			// NotSupportedException otherwise; System.Management runs any WQL query.
			if (!queryString.EndsWith("FROM Win32_PrintJob", StringComparison.OrdinalIgnoreCase))
				throw new NotSupportedException(queryString);
			return new ManagementObjectCollection(PrintJobs());
		}

		public void Dispose() { }

		// CUPS' active jobs (pending, held, processing or stopped) of every user on every printer.
		private static IEnumerable<ManagementObject> PrintJobs()
		{
			var count = cupsGetJobs(out var jobs, null, 0, 0);
			try
			{
				for (var i = 0; i < count; i++)
				{
					var job = Marshal.PtrToStructure<CupsJob>(jobs + i * Marshal.SizeOf<CupsJob>());
					var printJob = new ManagementObject();
					printJob.Properties["Document"] = new PropertyData(Marshal.PtrToStringAnsi(job.Title));
					printJob.Properties["Status"] = new PropertyData(job.State == 5 ? "Printing" : job.State == 3 ? "OK" : "Error");
					yield return printJob;
				}
			}
			finally
			{
				cupsFreeJobs(count, jobs);
			}
		}

		[DllImport("libcups")]
		private static extern int cupsGetJobs(out IntPtr jobs, string name, int myjobs, int whichjobs);

		[DllImport("libcups")]
		private static extern void cupsFreeJobs(int numJobs, IntPtr jobs);

		[StructLayout(LayoutKind.Sequential)]
		private struct CupsJob
		{
			public int Id;
			public IntPtr Dest, Title, User, Format;
			public int State, Size, Priority;
			public long CompletedTime, CreationTime, ProcessingTime;
		}
	}

	public class ManagementObjectCollection : IEnumerable, IDisposable
	{
		private readonly List<ManagementObject> objects;

		internal ManagementObjectCollection(IEnumerable<ManagementObject> objects) { this.objects = objects.ToList(); }

		public IEnumerator GetEnumerator() => objects.GetEnumerator();

		public void Dispose() { }
	}

	public class ManagementObject : IDisposable
	{
		public Dictionary<string, PropertyData> Properties { get; } = new Dictionary<string, PropertyData>();

		public void Dispose() { }
	}

	public class PropertyData
	{
		internal PropertyData(object value) { Value = value; }

		public object Value { get; }
	}
}
