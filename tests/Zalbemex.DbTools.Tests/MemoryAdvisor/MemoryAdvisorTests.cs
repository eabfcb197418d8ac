using System;
using System.IO;
using Xunit;
using Zalbemex.DbTools.Plugins.WaitsLogger.MemoryAdvisor.Data;

namespace Zalbemex.DbTools.Tests.MemoryAdvisor
{
    public class MemoryAdvisorTests
    {
        /// <summary>
        /// A run goes on while the buffer pool grows by at least 8000 KB per 2000 physical reads and
        /// stops at the first sample where it grew less.
        /// </summary>
        [Fact]
        public void Run_StopsOnceTheBufferPoolStopsGrowing()
        {
            DataCommon data = new DataCommon();
            Assert.True(data.AddValuesToStatistic(0, 0, 100000));
            Assert.True(data.AddValuesToStatistic(1000, 10, 110000));
            Assert.True(data.AddValuesToStatistic(2000, 20, 120000));
            Assert.True(data.AddValuesToStatistic(3000, 30, 125000));
            // Not newer than the last sample: dropped, the run goes on.
            Assert.True(data.AddValuesToStatistic(3000, 35, 126000));
            // 27000 - 20000 (the sample at ph 2000) < 8000.
            Assert.False(data.AddValuesToStatistic(4000, 40, 127000));

            Assert.Equal(4, data.ServerStatistic.Count);
            Assert.Equal(0, data.ServerStatistic[0].mem);
            Assert.Equal(25000, data.ServerStatistic[3].mem);
            Assert.Equal(30, data.ServerStatistic[3].log);
        }

        /// <summary>
        /// A run saved to a DataXML file comes back with its times, settings and samples, ready for
        /// the chart page.
        /// </summary>
        [Fact]
        public void DataXML_SavesRunsAndReadsThemBack()
        {
            DataCommon run = new DataCommon();
            run.AddValuesToStatistic(0, 0, 1000);
            run.AddValuesToStatistic(2500, 100, 20000);
            run.AdditionalData.StoppedBy = "Automatic";
            run.AdditionalData.MaxServerMemory = 2048;

            DateTime begin = new DateTime(2024, 1, 15, 10, 0, 0);
            DataXML file = new DataXML();
            file.Experiments.Add(new DataDB(7, begin, begin.AddMinutes(5), run.SerializeToXml()));
            file.Experiments.Add(new DataDB(8, begin.AddHours(1), begin.AddHours(2), new DataCommon().SerializeToXml()));

            string path = Path.GetTempFileName();
            try
            {
                file.SerializeToFile(path);
                DataXML read = DataXML.DeserializeFromFile(path);

                Assert.Equal(file.FileGUID, read.FileGUID);
                Assert.Equal(2, read.Experiments.Count);
                DataDB experiment = read.Experiments[0];
                Assert.Equal(7, experiment.Id);
                Assert.Equal(begin, experiment.BeginDT);
                Assert.Equal(begin.AddMinutes(5), experiment.EndDT);
                Assert.Equal(8, read.Experiments[1].Id);

                DataCommon back = DataCommon.DeserializeFromXml(experiment.Result);
                Assert.Equal("Automatic", back.AdditionalData.StoppedBy);
                Assert.Equal(2048, back.AdditionalData.MaxServerMemory);
                Assert.Equal(2, back.ServerStatistic.Count);
                Assert.Equal(2500, back.ServerStatistic[1].ph);
                Assert.Equal(19000, back.ServerStatistic[1].mem);
                Assert.Empty(DataCommon.DeserializeFromXml(read.Experiments[1].Result).ServerStatistic);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
