-- notice id for the channel
function GetLeagueNoticeByChannel(channel, index)
    return 0
end
