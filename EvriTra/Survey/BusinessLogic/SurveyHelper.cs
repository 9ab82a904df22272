namespace EvriTra.Survey.BusinessLogic
{
    /// <summary>
    /// The user survey: counts the commands run in this session, which a survey is offered after.
    /// </summary>
    public static class SurveyHelper
    {
        public static int CommandsRun { get; private set; }

        public static void InitializeSurvey()
        {
            CommandsRun++;
        }
    }
}
