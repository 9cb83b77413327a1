/*
 * Both tests call showNewPopup with TestData.RecordArgs as the program and check the arguments it
 * was started with through TestData.StartedWith, which gives null when nothing started.
 */
using ActKey;
using Xunit;

namespace ActKey.Tests
{
    public class NewPopupActKeyTests
    {
        public NewPopupActKeyTests()
        {
            TestData.DataBase(false);
        }

        [Fact]
        public void StartsTheProgramWithCodeAndOpid()
        {
            NewPopupActKey.showNewPopup(TestData.RecordArgs, "B1", "201");

            Assert.Equal("B1 201", TestData.StartedWith(5000));
        }

        [Fact]
        public void DoesNothingWithoutCodeOrProgram()
        {
            // Each call fails one condition, the first lacking the program file and the second the
            // CODE.
            NewPopupActKey.showNewPopup(TestData.RecordArgs + ".missing", "B1", "201");
            NewPopupActKey.showNewPopup(TestData.RecordArgs, "", "201");

            Assert.Null(TestData.StartedWith(1000));
        }
    }
}
