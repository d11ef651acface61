/// <summary>
/// Numbers of the backoffice progress events: a level's result (WIN, LOSE, QUIT; QUIT is also the
/// start of a quest) and the progress types of a finished quest or level abort (Shop) and of a
/// tournament rank (RANK). The values match AnalyticsConstants' GS_PROGRESS_STATUS_* and
/// GS_PROGRESS_TYPE_* numbers.
/// </summary>
public enum ProgressStatus
{
    WIN = AnalyticsConstants.GS_PROGRESS_STATUS_SUCCESS,
    LOSE = AnalyticsConstants.GS_PROGRESS_STATUS_FAILURE,
    QUIT = AnalyticsConstants.GS_PROGRESS_STATUS_ABORT,
    Shop = AnalyticsConstants.GS_PROGRESS_TYPE_FINISH,
    RANK = AnalyticsConstants.GS_PROGRESS_TYPE_RANK
}
