-- price of a make-up sign-in
function ReLoginPrice(times)
    return 0
end
